/*
 * Hosts the loyalty contact creation screen. On first creation it puts a
 * LoyaltyContactCreateFragment in the content area, with the intent's extras as its arguments, and
 * the up arrow behaves like the back key.
 */
using Android.App;
using Android.Views;
using Android.OS;
using Android.Support.V4.App;
using Presentation.Activities.Base;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Presentation.Activities.LoyaltyContactCreate
{
    [Activity(Label = "LoyaltyContactCreateActivity")]
    public class LoyaltyContactCreateActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Skipped on restore, because the fragment manager brings back the existing fragment;
            // adding one here would duplicate it.
            if (bundle == null)
            {
                LoyaltyContactCreateFragment fragment = LoyaltyContactCreateFragment.NewInstance();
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
                    // Routes up through the inherited back handling, so both leave the screen the
                    // same way.
                    OnBackPressed();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
