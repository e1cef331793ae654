/*
 * Hosts LoyaltyOrCustomerFragment in the base content frame and hands it the intent's extras as
 * its arguments; the up arrow acts like Back.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    /// <summary>
    /// On a phone, the sales screen's search for a loyalty contact or a customer to add to the transaction.
    /// </summary>
    [Activity(Label = "@string/LoyaltyOrCustomerTitle", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LoyaltyOrCustomerActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment is added only on first creation. After a restore, the fragment manager
            // brings back the old fragment, and adding another would stack a duplicate.
            if (bundle == null)
            {
                LoyaltyOrCustomerFragment fragment = LoyaltyOrCustomerFragment.NewInstance();
                // The extras are passed through unchanged, so the fragment sees whatever the
                // starting screen put in the intent.
                fragment.Arguments = Intent.Extras;
                FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, fragment);
                ft.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // Up behaves like Back, returning to the screen that started this one.
                    OnBackPressed();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
