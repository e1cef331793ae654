// Stand-in for Xamarin.Android.Support.Core.UI's Android.Support.V4.Widget.DrawerLayout: its children with a
// layout_gravity are drawers, shown only while the drawer is open.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IDrawerListener
        {
        }

        internal bool IsOpen { get; set; }

        public void SetDrawerListener(IDrawerListener listener)
        {
        }

        public void OpenDrawer(int gravity)
        {
            IsOpen = true;
        }

        public void CloseDrawer(int gravity)
        {
            IsOpen = false;
        }
    }
}
