// Stand-in for Xamarin.Android.Support.Fragment's Android.Support.V4.App.FragmentStatePagerAdapter: pages that are
// fragments; the device host puts the current page's fragment into the pager.
using System;
using Android.Runtime;
using Android.Support.V4.View;

namespace Android.Support.V4.App
{
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm)
        {
            FragmentManager = fm;
        }

        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal FragmentManager FragmentManager { get; }

        public abstract Fragment GetItem(int position);
    }
}
