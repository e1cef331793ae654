// Stand-in for Xamarin.Android.Support.Design's Android.Support.Design.Widget.TabLayout: its tabs are the pages of
// the pager it is set up with.
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Android.Support.Design.Widget
{
    public class TabLayout : ViewGroup
    {
        public const int ModeScrollable = 0;
        public const int GravityCenter = 1;

        public TabLayout(Context context) : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int TabMode { get; set; }

        public int TabGravity { get; set; }

        internal ViewPager Pager { get; private set; }

        /// <summary>
        /// Does nothing here, while the real TabLayout recolors its tab labels.
        /// </summary>
        public void SetTabTextColors(Color normalColor, Color selectedColor)
        {
        }

        public void SetupWithViewPager(ViewPager viewPager)
        {
            Pager = viewPager;
        }
    }
}
