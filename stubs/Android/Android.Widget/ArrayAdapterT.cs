// Stand-in for Mono.Android's Android.Widget.ArrayAdapter<T>: items shown as their ToString().
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    public class ArrayAdapter<T> : ArrayAdapter
    {
        private readonly IList<T> objects;

        /// <summary>
        /// Ignores the layout id; Android inflates each item from it.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.objects = objects;
        }

        public override int Count => objects.Count;

        public void SetDropDownViewResource(int resource)
        {
        }

        internal override string ItemText(int position)
        {
            return objects[position]?.ToString();
        }
    }
}
