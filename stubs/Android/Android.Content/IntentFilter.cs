// Stand-in for Mono.Android's Android.Content.IntentFilter: the broadcast actions a receiver takes.
using System.Collections.Generic;

namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public void AddAction(string action)
        {
            actions.Add(action);
        }

        /// <summary>
        /// Only the action is compared; Android's filters also test categories and data.
        /// </summary>
        internal bool Matches(string action)
        {
            return actions.Contains(action);
        }
    }
}
