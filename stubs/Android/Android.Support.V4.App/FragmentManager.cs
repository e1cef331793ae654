// Stand-in for Xamarin.Android.Support.Fragment's Android.Support.V4.App.FragmentManager: the fragments an activity
// (or a parent fragment) holds, and the committed transactions the device host still has to carry out.
using System.Collections.Generic;
using System.Linq;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity activity;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            this.activity = activity;
            Parent = parent;
        }

        public IList<Fragment> Fragments => Added.ToList();

        internal FragmentActivity Activity => activity ?? Parent.Activity;

        internal Fragment Parent { get; }

        internal List<Fragment> Added { get; } = new List<Fragment>();

        internal List<(int ContainerId, Fragment Fragment)> Pending { get; } = new List<(int, Fragment)>();

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }
    }
}
