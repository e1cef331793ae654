/*
 * Builds the tabbed loyalty contact screen: a ViewPager whose pages come from
 * LoyaltyContactPagerAdapter once a contact is known, plus a TabLayout. The contact sources are
 * tried in this order: the AppData transaction's contact, a contact left in AppData.ActivityData,
 * then a phone number or card id in the arguments. Lookups go through LoyaltyContactModel with two
 * callbacks: success fills the pager and failure finishes the activity. An optional ShowCoupons
 * argument makes LoadLoyaltyContact open on the second page.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using System.Text;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactFragment : PosFragment
    {
        private TransactionModel transactionModel;
        private LoyaltyContactModel loyaltyContactModel;

        private ViewPager pager;
        private TabLayout tabLayout;

        /// <summary>
        /// Read from the arguments before any contact is loaded, because LoadLoyaltyContact reads
        /// it, including from the asynchronous lookup callbacks.
        /// </summary>
        private bool showCoupons = false;

        public static LoyaltyContactFragment NewInstance()
        {
            return new LoyaltyContactFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);
            loyaltyContactModel = new LoyaltyContactModel(Activity);

            if (Arguments != null && Arguments.ContainsKey(BundleUtils.ShowCoupons))
            {
                showCoupons = Arguments.GetBoolean(BundleUtils.ShowCoupons, false);
            }

            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContact_Fragment, null, true);

            pager = view.FindViewById<ViewPager>(Resource.Id.LoyaltyContactViewPager);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.LoyaltyContactTabLayout);
            tabLayout.SetBackgroundResource(Resource.Color.lsPosActionBarBackgroundColor);
            tabLayout.SetTabTextColors(new Color(ContextCompat.GetColor(Activity, Resource.Color.lsPosActionBarTabColor)), new Color(ContextCompat.GetColor(Activity, Resource.Color.lsPosActionBarSelectedTabColor)));
            tabLayout.TabMode = TabLayout.ModeScrollable;
            tabLayout.TabGravity = TabLayout.GravityCenter;
            // Elevation exists from Lollipop on. The action bar's shadow moves to the tab strip
            // and the bar's own is set to zero, so the tabs sit flush under the bar.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                tabLayout.Elevation = ((PosActivity)Activity).SupportActionBar.Elevation;
                ((PosActivity)Activity).SupportActionBar.Elevation = 0;
            }

            if (AppData.Transaction != null && AppData.Transaction.LoyaltyContact != null)
            {
                // An UnknownLoyaltyContact on the transaction is looked up using its Id as a card
                // id. The full contact found then replaces it on the transaction before the pages
                // load.
                if (AppData.Transaction.LoyaltyContact is UnknownLoyaltyContact)
                {
                    loyaltyContactModel.GetLoyaltyContactByCardId(AppData.Transaction.LoyaltyContact.Id, contact=> {
                        transactionModel.AddLoyaltyContactToTransaction(contact);
                        LoadLoyaltyContact(contact);
                    }, () => {
                        Activity.Finish();
                    });
                }
                else
                {
                    LoadLoyaltyContact(AppData.Transaction.LoyaltyContact);
                }
            }
            else if (AppData.ActivityData is MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact)
            {
                LoadLoyaltyContact(AppData.ActivityData as MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact);
                // Cleared after being read, so the parked contact is used only once.
                AppData.ActivityData = null;
            }
            else if (Arguments.ContainsKey(BundleUtils.LoyaltyContactPhoneNumber))
            {
                loyaltyContactModel.GetLoyaltyContactByPhoneNumber(Arguments.GetString(BundleUtils.LoyaltyContactPhoneNumber), contact=> {
                    LoadLoyaltyContact(contact);
                }, () => {
                    Activity.Finish();
                });
            }
            else if (Arguments.ContainsKey(BundleUtils.LoyaltyContactCardId))
            {
                loyaltyContactModel.GetLoyaltyContactByCardId(Arguments.GetString(BundleUtils.LoyaltyContactCardId), contact=> {
                    LoadLoyaltyContact(contact);
                }, () => {
                    Activity.Finish();
                });
            }

            // When none of the sources match, the pager is left without an adapter and no pages
            // show.
            return view;
        }

        private void LoadLoyaltyContact(MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact contact)
        {
            // Each call builds a new adapter over the child fragment manager, so the pages are
            // nested fragments of this one. SetupWithViewPager takes the tab titles from the
            // adapter's page titles.
            pager.Adapter = new LoyaltyContactPagerAdapter(Activity, ChildFragmentManager, contact);
            tabLayout.SetupWithViewPager(pager);

            if (showCoupons)
            {
                // Position 1 is the offers and coupons page in the adapter; false skips the scroll
                // animation.
                pager.SetCurrentItem(1, false);
            }
        }
    }
}
