/*
 * Hosts the error-log screen. On first creation it places a new ErrorLogFragment in the ContentId
 * container, and it handles the action bar's Up arrow as a Back press.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;

namespace Presentation.Activities.ErrorLog
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ErrorLogActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A non-null bundle means the activity is being recreated and the fragment manager
            // restores the earlier fragment, so replacing it would throw away that restored
            // instance.
            if (bundle == null)
            {
                Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, ErrorLogFragment.NewInstance());
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            switch (id)
            {
                // Home is the Up arrow turned on in OnCreate.
                case global::Android.Resource.Id.Home:

                    OnBackPressed();
                    return true;

            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
