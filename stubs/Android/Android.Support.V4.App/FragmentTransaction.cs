// Stand-in for Xamarin.Android.Support.Fragment's Android.Support.V4.App.FragmentTransaction: on Commit the device
// host replaces the container's fragment, later on the UI thread as Android does.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<(int, Fragment)> operations = new List<(int, Fragment)>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            operations.Add((containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            lock (manager.Pending)
            {
                manager.Pending.AddRange(operations);
            }
            Device.Host.Commit(manager);
            return 0;
        }
    }
}
