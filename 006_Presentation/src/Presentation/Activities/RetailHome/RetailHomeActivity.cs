/*
 * Runs the home screen shown after login. Four buttons share one click handler, which starts the
 * sale, scan lookup or suspended transactions activity, or logs off. The options menu clears or
 * resets the hints through HintModel. Back and the log-off button take the same path: they set a
 * canceled result and then call Logoff.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Activities.RetailScanLookup;
using Presentation.Activities.SuspendedTransactions;
using Presentation.Models;

namespace Presentation.Activities.RetailHome
{
    /// <summary>
    /// The home screen after login: start a sale, look up items and contacts, recall a suspended transaction, or log off
    /// back to the login screen; its menu clears the hints or shows them again.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class RetailHomeActivity : PosActivity, View.IOnClickListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Each button routes its clicks to OnClick on this activity, which tells them apart by
            // view id.
            FindViewById(Resource.Id.RetailHomeScreenSale).SetOnClickListener(this);
            FindViewById(Resource.Id.RetailHomeScreenScanLookup).SetOnClickListener(this);
            FindViewById(Resource.Id.RetailHomeScreenRecall).SetOnClickListener(this);
            FindViewById(Resource.Id.RetailHomeScreenLogoff).SetOnClickListener(this);
        }

        /// <summary>
        /// Supplies the home layout. The four button ids wired in OnCreate must exist in it, or
        /// FindViewById returns null and setting the listener fails.
        /// </summary>
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.RetailHomeScreen);
        }

        public void OnClick(View v)
        {
            // Each screen is started as a plain activity on top of this one, so backing out of it
            // returns here.
            switch (v.Id)
            {
                case Resource.Id.RetailHomeScreenSale:
                    var saleIntent = new Intent();
                    saleIntent.SetClass(this, typeof(RetailPosActivity));
                    StartActivity(saleIntent);
                    break;

                case Resource.Id.RetailHomeScreenScanLookup:
                    var lookupIntent = new Intent();
                    lookupIntent.SetClass(this, typeof(RetailScanLookupActivity));
                    StartActivity(lookupIntent);
                    break;

                case Resource.Id.RetailHomeScreenRecall:
                    var recallIntent = new Intent();
                    recallIntent.SetClass(this, typeof(SuspendedTransactionsActivity));
                    StartActivity(recallIntent);
                    break;

                case Resource.Id.RetailHomeScreenLogoff:
                    LogoffToLogin();
                    break;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.RetailHomeMenu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Both hint items return true so the selection is consumed and not passed on to
                // the base class.
                case Resource.Id.MenuViewClearHints:
                    new HintModel(this).ClearHints();
                    return true;

                case Resource.Id.MenuViewResetHints:
                    new HintModel(this).ResetHints();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Back does not simply close the screen; it logs off the same way as the log-off button.
        /// </summary>
        public override void OnBackPressed()
        {
            LogoffToLogin();
        }

        /// <summary>
        /// A result reaches the caller only if it is set before the activity finishes, so the
        /// canceled result is set ahead of Logoff.
        /// </summary>
        private void LogoffToLogin()
        {
            SetResult(Result.Canceled);
            Logoff();
        }
    }
}
