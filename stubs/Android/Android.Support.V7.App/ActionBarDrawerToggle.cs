// Stand-in for Xamarin.Android.Support.v7.AppCompat's Android.Support.V7.App.ActionBarDrawerToggle: the home item
// opens and closes the drawer.
using Android.App;
using Android.Content.Res;
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.drawerLayout = drawerLayout;
        }

        /// <summary>
        /// Empty here, while the real toggle sets its indicator icon from the drawer's state.
        /// </summary>
        public void SyncState()
        {
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home)
            {
                return false;
            }
            if (drawerLayout.IsOpen)
            {
                drawerLayout.CloseDrawer(GravityCompat.Start);
            }
            else
            {
                drawerLayout.OpenDrawer(GravityCompat.Start);
            }
            return true;
        }
    }
}
