/*
 * Builds a two-tab screen: a ViewPager fed by LoyaltyOrCustomerPagerAdapter, whose page titles
 * become the tabs of a TabLayout styled with the action-bar colours.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Presentation.Activities.Base;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    /// <summary>
    /// Two tabs: find a loyalty contact (and open it to add it to the transaction), or find a customer and add it.
    /// </summary>
    public class LoyaltyOrCustomerFragment : PosFragment
    {
        private ViewPager pager;
        private TabLayout tabLayout;

        public static LoyaltyOrCustomerFragment NewInstance()
        {
            return new LoyaltyOrCustomerFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyOrCustomerScreen, null, true);

            pager = view.FindViewById<ViewPager>(Resource.Id.LoyaltyOrCustomerScreenPager);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.LoyaltyOrCustomerScreenTabLayout);
            tabLayout.SetBackgroundResource(Resource.Color.lsPosActionBarBackgroundColor);
            // The first colour is used for unselected tabs and the second for the selected tab.
            tabLayout.SetTabTextColors(new Color(ContextCompat.GetColor(Activity, Resource.Color.lsPosActionBarTabColor)), new Color(ContextCompat.GetColor(Activity, Resource.Color.lsPosActionBarSelectedTabColor)));
            // Scrollable mode lets tab titles keep their full width instead of being squeezed to
            // fit the screen.
            tabLayout.TabMode = TabLayout.ModeScrollable;
            tabLayout.TabGravity = TabLayout.GravityCenter;

            // ChildFragmentManager is used because the pages live inside this fragment, so their
            // lifecycle follows it rather than the activity.
            pager.Adapter = new LoyaltyOrCustomerPagerAdapter(Activity, ChildFragmentManager);
            // Called after the adapter is set, because the tabs are created from that adapter's
            // page titles.
            tabLayout.SetupWithViewPager(pager);

            return view;
        }
    }
}
