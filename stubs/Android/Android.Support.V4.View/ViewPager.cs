// Stand-in for Xamarin.Android.Support.Core.UI's Android.Support.V4.View.ViewPager: holds its adapter and current page;
// the device host shows the current page.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public class ViewPager : ViewGroup
    {
        private PagerAdapter adapter;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IPageTransformer
        {
            void TransformPage(Android.Views.View page, float position);
        }

        public PagerAdapter Adapter
        {
            get
            {
                return adapter;
            }
            set
            {
                adapter = value;
                CurrentItem = 0;
                Device.Host.RequestLayout();
            }
        }

        public int CurrentItem { get; private set; }

        /// <summary>The page the device host has put into the pager (its adapter and position).</summary>
        internal (PagerAdapter Adapter, int Position, Android.Support.V4.App.Fragment Fragment) Shown { get; set; } = (null, -1, null);

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            CurrentItem = item;
            Device.Host.RequestLayout();
        }
    }
}
