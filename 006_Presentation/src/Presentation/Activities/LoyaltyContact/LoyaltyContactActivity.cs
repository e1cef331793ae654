/*
 * Hosts the loyalty contact screen. On first creation it puts a LoyaltyContactFragment in the
 * content area and gives it the launching intent's extras as its arguments. The back key and the
 * action bar's up arrow share one exit path, which checks the shared AppData transaction. If there
 * is no transaction, or the transaction has no loyalty contact, the activity just finishes.
 * Otherwise it returns to RetailPosActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Utils;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Presentation.Activities.LoyaltyContact
{
    [Activity(Label = "@string/LoyaltyContactTitle", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LoyaltyContactActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A non-null bundle means the activity is being restored, and the fragment manager
            // brings back the earlier fragment itself; adding one here would stack a second copy.
            if (bundle == null)
            {
                LoyaltyContactFragment fragment = LoyaltyContactFragment.NewInstance();
                fragment.Arguments = Intent.Extras;
                FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, fragment);
                ft.Commit();
            }
        }

        public override void OnBackPressed()
        {
            if (AppData.Transaction == null)
            {
                Finish();
            }
            else
            {
                if (AppData.Transaction.LoyaltyContact == null)
                {
                    Finish();
                }
                else
                {
                    Intent i = new Intent();
                    i.SetClass(this, typeof(RetailPosActivity));
                    // ClearTop together with SingleTop brings an existing RetailPosActivity to the
                    // front and removes the activities above it, instead of starting another
                    // instance.
                    i.AddFlags(ActivityFlags.ClearTop);
                    i.AddFlags(ActivityFlags.SingleTop);
                    StartActivity(i);
                    Finish();
                }
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // The up arrow takes the same route as the back key, so both end on the same
                    // screen.
                    OnBackPressed();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
