/*
 * Base activity that puts a navigation drawer, a RecyclerView list, beside the screen content and
 * ties it to the action bar home button. Subclasses supply the entries through CreateItems, which
 * is rebuilt on every resume and every UpdateDrawer call, and they receive the chosen entry's
 * action type in ItemSelected, which is handed to the adapter as a callback. The drawer toggle is
 * kept in step with the drawer through SyncState and configuration changes.
 */
using System.Collections.Generic;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Presentation.Adapters;
using Presentation.Adapters.Base;
using Presentation.Utils;

namespace Presentation.Activities.Base
{
    public abstract class PosDrawerActivity : PosActivity
    {
        private ActionBarDrawerToggle actionBarDrawerToggle;
        private DrawerLayout drawerLayout;
        private RecyclerView recyclerView;
        private RetailPosDrawerAdapter adapter;

        protected abstract List<RetailPosDrawerAdapter.DrawerMenuItem> CreateItems();
        protected abstract void ItemSelected(int actionType);

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout set by SetContentView must hold both ids; a missing RecyclerView fails at
            // the width assignment below.
            drawerLayout = (DrawerLayout)FindViewById(Resource.Id.DrawerLayout);
            recyclerView = (RecyclerView)FindViewById(Resource.Id.RecyclerView);

            int drawerWidthMax = Resources.GetDimensionPixelSize(Resource.Dimension.drawer_width_max);
            DisplayMetrics displayMetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            // The width is the screen width minus a minimum margin, capped at drawer_width_max: a
            // 1080 px screen with a 168 px margin and a 960 px cap gives min(912, 960) = 912 px,
            // so part of the content stays visible.
            int drawerWidth = System.Math.Min(displayMetrics.WidthPixels - Resources.GetDimensionPixelSize(Resource.Dimension.drawer_margin_min), drawerWidthMax);
            recyclerView.LayoutParameters.Width = drawerWidth;
            
            actionBarDrawerToggle = new ActionBarDrawerToggle(this, drawerLayout, 0, 0);
            adapter = new RetailPosDrawerAdapter(ItemSelected);
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            recyclerView.HasFixedSize = true;            
            drawerLayout.SetDrawerListener(actionBarDrawerToggle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            actionBarDrawerToggle.SyncState();
        }

        protected override void OnResume()
        {
            base.OnResume();
            UpdateDrawer();
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.drawer_layout);
        }

        protected void UpdateDrawer()
        {
            adapter.SetItems(CreateItems());
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            actionBarDrawerToggle.OnConfigurationChanged(newConfig);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Syncing again after state restore makes the home indicator match a drawer that was
            // left open.
            actionBarDrawerToggle.SyncState();
        }

        protected void OpenDrawer()
        {
            drawerLayout.OpenDrawer(GravityCompat.Start);
        }

        protected void CloseDrawer()
        {
            drawerLayout.CloseDrawer(GravityCompat.Start);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toggle consumes the home button to open or close the drawer; every other item
            // goes to the base handler.
            if (actionBarDrawerToggle.OnOptionsItemSelected(item))
                return true;

            return base.OnOptionsItemSelected(item);
        }
    }
}
