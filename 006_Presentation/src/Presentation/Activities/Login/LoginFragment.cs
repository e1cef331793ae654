/*
 * Drives the point-of-sale login screen. On each resume it clears the logged-in staff flag and
 * configures the web service from stored preferences. A first-time user is then sent to settings.
 * Otherwise, while AppData.InitialReplicationDone is false and the last replication is over an
 * hour old, it replicates the database and checks the device licence before loading the configured
 * terminal into AppData. A login attempt can come from the button, the keyboard Done action or
 * deep-link arguments; it needs a known terminal and store plus the canLogin flag set by the
 * licence check. A successful login opens RetailHomeActivity for a result, and an OK result hands
 * control to the inventory package.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Terminals.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Utils;
using Presentation.Activities.Base;
using Presentation.Activities.ErrorLog;
using Presentation.Activities.RetailHome;
using Presentation.Activities.Settings;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using Presentation.Views;
using System.Threading.Tasks;
using Infrastructure.Replication;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace Presentation.Activities.Login
{
	public class LoginFragment : PosFragment, View.IOnClickListener, TextView.IOnEditorActionListener 
	{
		/// <summary>
		/// Request code for RetailHomeActivity, matched in OnActivityResult to recognise its
		/// result.
		/// </summary>
		private const int RetailHomeActivityRequestcode = 1001;

        UserModel userModel;
        TransactionModel transactionModel;
        TerminalModel terminalModel;
        /// <summary>
        /// Checked by Login and changed only through DisableLogin and EnableLogin. It stays true
        /// until a licence check runs, so login is allowed when no check has happened.
        /// </summary>
        private bool canLogin = true;

        EditText userName;
        EditText password;
        TextView licence;
        ColoredButton loginButton;
        /// <summary>
        /// Set to true once a replication succeeds; it survives recreation through
        /// OnSaveInstanceState and is read back in OnCreateView.
        /// </summary>
        bool hasInitialized = false;

		public static LoginFragment NewInstance ()
		{
			return new LoginFragment { };
		}

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// RetainInstance keeps this fragment object across activity recreation, but the models
			// and views below are still rebuilt each time the view is created.
			RetainInstance = true;
   			HasOptionsMenu = true;
   			
   			userModel = new UserModel (Activity, true);   			
            transactionModel = new TransactionModel (Activity, null);
            terminalModel = new TerminalModel(Activity);
           
			View view = inflater.Inflate (Resource.Layout.Login, null);

            userName = view.FindViewById<EditText> (Resource.Id.Username);
            password = view.FindViewById<EditText> (Resource.Id.Password);
            licence = view.FindViewById<TextView>(Resource.Id.license);
            password.SetOnEditorActionListener(this);
			loginButton = view.FindViewById<ColoredButton> (Resource.Id.LoginButton);
			loginButton.SetOnClickListener (this);

            // The field is overwritten only when the bundle actually carries the flag, so a fresh
            // view keeps the current value.
            if (savedInstanceState != null && savedInstanceState.ContainsKey(BundleUtils.HasInitialized))
            {
                hasInitialized = savedInstanceState.GetBoolean(BundleUtils.HasInitialized);
            }

			return view;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			outState.PutBoolean (BundleUtils.HasInitialized, hasInitialized);
		}

        public override async void OnResume()
        {
            base.OnResume();

            // Clearing the staff flag on every resume means no staff member counts as logged in
            // while this screen is shown.
            PreferenceUtils.Remove(this.Activity, PreferenceUtils.StaffLoggedIn);

			// Service settings are re-read on each resume, so changes made in SettingsActivity
			// take effect when the user comes back. Missing preferences fall back to a built-in
			// URL and a timeout of 0.
			var url = PreferenceUtils.GetString(this.Activity, PreferenceUtils.Url, "http://pos-service.example/Service/json.svc");
            var timeout = PreferenceUtils.GetInt(this.Activity, PreferenceUtils.Timeout, 0);
			Infrastructure.Data.WS.Utils.Utils.InitWebService(DeviceUtils.GetDeviceId(this.Activity.ContentResolver), url, timeout);
			
            //1. Login Page is Showed for the very first time

            if (!PreferenceUtils.GetBool(this.Activity, PreferenceUtils.SettingsAreShown, false))
            {
                // The flag is set before settings open so this redirect happens once; the return
                // skips replication and login until the next resume.
                PreferenceUtils.SetBool(this.Activity, PreferenceUtils.SettingsAreShown, true);

                Intent intent = new Intent();
                intent.SetClass(Activity, typeof(SettingsActivity));
                StartActivity(intent);
                return;
            }

            //2. Check for DB and do a Replication, this is done once

            if(!AppData.InitialReplicationDone)
            {
                // LastReplication holds DateTime ticks written by Replicate. The default of 0
                // gives DateTime(0), year 1, so the elapsed minutes are far above 60 and
                // replication runs.
                var lastReplicationTime = PreferenceUtils.GetLong(this.Activity, PreferenceUtils.LastReplication, 0L);
                LogUtils.Log((DateTime.Now - new DateTime(lastReplicationTime)).TotalMinutes.ToString());

                // Example: a replication 45 minutes ago skips this block and one 90 minutes ago
                // runs it. InitialReplicationDone is set only inside, so a skipped block lets the
                // check run again on the next resume.
                if ((DateTime.Now - new DateTime(lastReplicationTime)).TotalMinutes > 60)
                {
                    var dialog = new PosProgressDialog(Activity);
                    dialog.Show();

                    // Replicate comes first because it creates and fills the tables that
                    // CheckLicence reads the terminal from. The same dialog stays open across both
                    // steps.
                    await Replicate(dialog);

                    await CheckLicence(dialog);

                    AppData.InitialReplicationDone = true;

                    // Dismissing also stops CheckDBStatus, which keeps rescheduling itself until
                    // the dialog reports dismissed.
                    dialog.Dismiss();
                }

                //we need to load terminal info
                LoadTerminal();            

                // Deep-link arguments fill both fields and trigger Login. DoLogin is then removed
                // so a later resume does not log in again with the same extras.
                if (Arguments != null && Arguments.ContainsKey(BundleUtils.DoLogin) == true)  // app launched by a deeplinking from contact app
                {
                    userName.Text = Arguments.GetString(BundleUtils.StaffId, string.Empty);
                    password.Text = Arguments.GetString(BundleUtils.Password, string.Empty);
                    Login();
                    Arguments.Remove(BundleUtils.DoLogin);
                }
            }
            else
            {
                //we need to load terminal info
                LoadTerminal();
                
                // Same deep-link handling for when the initial replication has already been done.
                if (Arguments != null && Arguments.ContainsKey(BundleUtils.DoLogin) == true)  // app launched by a deeplinking from contact app
                {
                    userName.Text = Arguments.GetString(BundleUtils.StaffId, string.Empty);
                    password.Text = Arguments.GetString(BundleUtils.Password, string.Empty);
                    Login();
                    Arguments.Remove(BundleUtils.DoLogin);
                }
            }
		}

        /// <summary>
        /// Puts the terminal for the stored id, empty when unset, into AppData.Terminal.
        /// </summary>
        private void LoadTerminal()
        {
            var terminalId = PreferenceUtils.GetString(Activity, PreferenceUtils.TerminalId, "");
            AppData.Terminal = terminalModel.GetTerminal(terminalId);
        }

        
        /// <summary>
        /// DisableLogin and EnableLogin change the button and canLogin together on the UI thread,
        /// so background code can call them.
        /// </summary>
        private void DisableLogin()
        {
            Activity.RunOnUiThread(() => { loginButton.Enabled = false; canLogin = false; });
        }

        private void EnableLogin()
        {
            Activity.RunOnUiThread(() => { loginButton.Enabled = true; canLogin = true; });
        }

        /// <summary>
        /// Runs on a worker task. When online it registers the device, reloads the terminal and
        /// fetches the licence status; then, on the UI thread, it enables login for a valid licence
        /// or a running trial, and disables it with a message for a wrong database, an invalid
        /// licence or an expired trial. When offline it shows a no-network message and disables
        /// login.
        /// </summary>
        private async Task CheckLicence(PosProgressDialog dialog)
        {
            Activity.RunOnUiThread(() => { dialog.SetMessage(GetString(Resource.String.CheckingLicence)); });
            //Check Licence
            await Task.Run(() =>
            {
                if (NetworkUtils.NetworkIsOnline(Activity))
                {
                    var terminalId = PreferenceUtils.GetString(Activity, "TerminalId", "");
                    // A failed registration is ignored so the terminal refresh and status check
                    // below still run.
                    try
                    {
                        Licence.RegisterDevice(terminalId, DeviceUtils.GetUniqueId(Activity.ContentResolver, terminalId));
                    }
                    catch (Exception)
                    {
                        ;
                    }

                    //Refresh terminal info
                    AppData.Terminal = terminalModel.GetTerminal(terminalId);
                    // The unique id is built from the same content resolver and terminal id used
                    // for registration, so both calls refer to the same device.
                    var licenceStatus = MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Utils.Licence.IsValidLicense(DeviceUtils.GetUniqueId(Activity.ContentResolver, terminalId));

                    Activity.RunOnUiThread(() =>
                    {
                        if (licenceStatus == MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Utils.Licence.LicenceStatus.Valid)
                        {
                            EnableLogin();
                        }
                        else if (licenceStatus == MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Utils.Licence.LicenceStatus.WrongDatabase)
                        {
                            licence.Text = Resources.GetString(Resource.String.NotActivate_WrongDB);
                            DisableLogin();
                        }
                        else if (licenceStatus == MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Utils.Licence.LicenceStatus.InValid)
                        {
                            licence.Text = Resources.GetString(Resource.String.NotActivate_InvalidLicense);
                            DisableLogin();
                        }
                        else
                        {
                            // Any other status falls back to the trial rules; for example, a trial
                            // with 5 days left shows the trial message filled with 5 and allows
                            // login.
                            if (Presentation.Utils.License.IsValidTrialLicense())
                            {
                                string stringt = string.Format(GetString(Resource.String.NotActivate_Trial), Presentation.Utils.License.TrialPeriodDaysLeft());
                                licence.Text = stringt;
                                EnableLogin();
                            }
                            else
                            {
                                licence.Text = GetString(Resource.String.NotActivate_TrialExpired);
                                DisableLogin();
                            }
                        }
                    });
                }
                else
                {
                    // Without a network the licence cannot be checked, so login stays disabled.
                    Activity.RunOnUiThread(() => { licence.Text = GetString(Resource.String.NotActivate_NoNetwork); });
                    DisableLogin();
                }
            });
        }

		/// <summary>
		/// Creates the store's tables, starts polling the replication status into the dialog, then
		/// runs ReplicateAll on a worker task. On success it stores the terminal, marks full
		/// replication done, records the time in ticks and sets hasInitialized. Any exception only
		/// sets replicationError, which leads to an alert afterwards.
		/// </summary>
		public async Task Replicate (PosProgressDialog dialog)
		{
            var storeId = PreferenceUtils.GetString(Activity, PreferenceUtils.StoreId, "");
            var terminalId = PreferenceUtils.GetString(Activity, PreferenceUtils.TerminalId, "");
            var fullReplicationDone = PreferenceUtils.GetBool(Activity, PreferenceUtils.FullReplicationDone, false);
            var batchSize = PreferenceUtils.GetInt(Activity, PreferenceUtils.BatchSize, 0);

            MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB.DB.CreateTables(storeId);

            Activity.RunOnUiThread(()=>{dialog.SetMessage(GetString(Resource.String.PreparingLogin));});                
            CheckDBStatus (dialog);

            // Keeps the device awake during a long replication; the flag is cleared once the task
            // ends, whether it succeeded or failed.
            Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            var replicationError = false;
            await Task.Run(() =>
            {
                try
                {
                    var replicationMain = new Main("");
                    // The third argument is true until one replication has succeeded, because
                    // FullReplicationDone is set only after ReplicateAll returns. An unset batch
                    // size is passed as 0.
                    replicationMain.ReplicateAll(storeId, terminalId, !fullReplicationDone, batchSize);

                    AppData.Terminal = new TerminalRepository().GetTerminal(terminalId);
                    PreferenceUtils.SetBool(Activity, PreferenceUtils.FullReplicationDone, true);
                    PreferenceUtils.SetLong(Activity, PreferenceUtils.LastReplication, DateTime.Now.Ticks);
                    hasInitialized = true;
                }
                catch (Exception)
                {
                    replicationError = true;
                }                    
            });

            Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);

            var activity = Activity as PosActivity;
            // The replication timer starts whether or not replication failed, and only when the
            // host is a PosActivity.
            if (activity != null) { activity.StartReplicationTimer(); }

            if (replicationError)
            {
                var replicationErrorDialog = new Android.App.AlertDialog.Builder(Activity);
                replicationErrorDialog.SetMessage(Resource.String.ProblemReplication);
                replicationErrorDialog.SetPositiveButton(GetString(Resource.String.OK), (sender, args) => {  });
                replicationErrorDialog.Show();
            }
		}

        /// <summary>
        /// Polls the last updating table status every 500 ms on a worker task and shows non-empty
        /// values while the dialog is showing. It schedules itself again until the dialog reports
        /// dismissed, so the caller must dismiss the dialog to end polling.
        /// </summary>
        private void CheckDBStatus(PosProgressDialog dialog)
        {
            Task.Run(() =>
            {
                var replicationStatusRepository = new ReplicationStatusRepository();
                var status = replicationStatusRepository.GetLastUpdatingTableStatus();
                Activity.RunOnUiThread(() =>
                {
                    if (!string.IsNullOrEmpty(status) && dialog.IsShowing && !dialog.IsDismissed)
                    {
                        dialog.SetMessage(status);
                    }
                });

                System.Threading.Thread.Sleep(500);
                if (!dialog.IsDismissed)
                {
                    CheckDBStatus(dialog);
                }
            });
        }

        /// <summary>
        /// Done on the password field submits the form; returning false leaves the event unconsumed
        /// for the editor's default handling.
        /// </summary>
        public bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
        {
            var id = v.Id;

            if (id == Resource.Id.Password && actionId == Android.Views.InputMethods.ImeAction.Done) {
                Login();
            }
            return false;
        }

        public void OnClick (View v)
		{
            var id = v.Id;

			if (id == Resource.Id.LoginButton)
			{
                Login();
			}
		}

        /// <summary>
        /// Shows an error dialog when the current terminal or its store is missing or unknown, and
        /// returns silently when the licence check has blocked login. Otherwise it asks userModel
        /// to log in and judges success afterwards by whether the current terminal has a User.
        /// </summary>
        private async Task Login()
        {
            var terminal = AppData.TerminalGetCurrent(Activity);

            if (terminal == null || terminal is UnknownTerminal || terminal.Store == null || terminal.Store is UnknownStore)
            {
                var dialog = new Android.App.AlertDialog.Builder(Activity);
                dialog.SetMessage(Resource.String.ErrorLogin);
                dialog.SetPositiveButton(GetString(Resource.String.OK), (sender, args) => { });
                dialog.Show();
                return;
            }

            if (!canLogin)
            {
                return;
            }
            userName.RequestFocus();

            var user = await userModel.Login(userName.Text, password.Text);
            if (AppData.TerminalGetCurrent(Activity).User != null)
            {
                (Activity as PosActivity)?.LoggedIn();
                // An unconcluded transaction is loaded only when AppData holds no transaction yet.
                AppData.Transaction = AppData.Transaction ?? transactionModel.LoadUnconcludedTransaction();

                // The credentials are cleared before leaving so they are not visible when the user
                // returns here.
                userName.Text = string.Empty;
                password.Text = string.Empty;

                Intent intent = new Intent();
                intent.SetClass(Activity, typeof(RetailHomeActivity));
                StartActivityForResult(intent, RetailHomeActivityRequestcode);
            }
        }
        
        /// <summary>
        /// The inventory menu entry is added only when that package is installed on the device.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.login, menu);
       
            if (AppUtils.IsPackageInstalled("melrivik.omni.inventory.android", Activity))
            {
                inflater.Inflate(Resource.Menu.login_inventory, menu);
            }
            
            base.OnCreateOptionsMenu(menu, inflater);            
        }

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			int id = item.ItemId;
			switch (id)
			{
				case Resource.Id.login_settings:
					
					Intent intent = new Intent();
					intent.SetClass(Activity, typeof(SettingsActivity));
					StartActivity(intent);
					return true;

				case Resource.Id.login_errorlog:

					Intent errorLogIntent = new Intent();
					errorLogIntent.SetClass(Activity, typeof(ErrorLogActivity));
					StartActivity(errorLogIntent);

					// This case breaks instead of returning, so the base handler still receives
					// the item after ErrorLogActivity starts.
					break;

                case Resource.Id.login_inventory:

                    PackageManager pm = Activity.PackageManager;                   
                    try
                    {
                        // ClearTop and SingleTop let a running instance of the other app be
                        // reused; this activity then finishes. A missing launch intent or any
                        // exception leaves the login screen as it is.
                        Intent inventoryApp = pm.GetLaunchIntentForPackage("melrivik.omni.inventory.android");
                        if (inventoryApp == null) return true;
                        inventoryApp.AddFlags(ActivityFlags.ClearTop);
                        inventoryApp.AddFlags(ActivityFlags.SingleTop);
                        StartActivity(inventoryApp);
                        Activity.Finish();
                    }
                    catch (Exception)
                    {

                    }                      
                    return true;
			}
			return base.OnOptionsItemSelected (item);
		}
    
        /// <summary>
        /// When RetailHomeActivity finishes with OK, the inventory package's launch intent gets the
        /// returned extras and this activity finishes. Any other request code or result leaves the
        /// user on the login screen.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult ( requestCode, resultCode,  data);

            if (resultCode == (int)Android.App.Result.Ok && requestCode == LoginFragment.RetailHomeActivityRequestcode)
            {
                PackageManager pm = Activity.PackageManager;               
                try
                {
                    Intent inventoryApp = pm.GetLaunchIntentForPackage("melrivik.omni.inventory.android");
                    if (inventoryApp == null) return;
                    inventoryApp.AddFlags(ActivityFlags.ClearTop);
                    inventoryApp.AddFlags(ActivityFlags.SingleTop);
                    inventoryApp.PutExtras(data.Extras);
                    StartActivity(inventoryApp);
                    Activity.Finish();
                }
                catch (Exception)
                {

                }

            }
        }
	}
}
