/*
 * Gives every screen of the app a shared base. OnCreate sets the layout through the overridable
 * SetContentView. OnResume registers a receiver for the actions in BroadcastUtils.BroadcastActions
 * and OnPause unregisters it, so broadcasts reach the activity only while it is in the foreground.
 * Each received intent goes first to the registered observers; a log-off action that arrives while
 * a user is logged in then runs Logoff. Touches, log-in and log-off are forwarded to
 * PosApplication, which every caller null-checks.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Presentation.Activities.Login;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.Base
{
    /// <summary>
    /// Base of the app's activities: a content frame for the screen's fragment, the app's broadcasts passed on to
    /// observers, and the staff log-on state (log-off returns to the login screen).
    /// </summary>
    public class PosActivity : AppCompatActivity
    {
        /// <summary>
        /// Observers are notified in the order they were added; AddObserver keeps each one in the
        /// list at most once.
        /// </summary>
        private readonly List<IBroadcastObserver> observers = new List<IBroadcastObserver>();
        /// <summary>
        /// Set only between OnResume and OnPause; each resume creates and registers a new instance.
        /// </summary>
        private PosBroadcastReceiver broadcastReceiver;

        public int ContentId
        {
            get { return Resource.Id.BaseScreenContent; }
        }

        public bool IsTablet
        {
            get
            {
                DisplayMetrics displayMetrics = new DisplayMetrics();
                WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
                // Treats the device as a tablet when its shorter side is at least 600
                // density-independent pixels. The int is divided by the float Density, so the
                // result is not truncated. Example: 1200x1920 px at density 2.0 gives 600, a
                // tablet; 720x1280 px at 2.0 gives 360, a phone.
                return System.Math.Min(displayMetrics.WidthPixels, displayMetrics.HeightPixels) / displayMetrics.Density >= 600;
            }
        }

        protected PosApplication PosApplication
        {
            // Null when Application is not a PosApplication, which is why every use below goes
            // through ?.
            get { return Application as PosApplication; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView();
        }

        /// <summary>
        /// Runs inside OnCreate, so a subclass that overrides it must call base.OnCreate before any
        /// FindViewById on its own layout.
        /// </summary>
        protected virtual void SetContentView()
        {
            SetContentView(Resource.Layout.BaseScreen);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // A fresh receiver listens for every action in BroadcastActions, so adding an action
            // there is enough for it to reach observers.
            broadcastReceiver = new PosBroadcastReceiver(this);
            var filter = new IntentFilter();
            foreach (var action in BroadcastUtils.BroadcastActions)
            {
                filter.AddAction(action);
            }
            RegisterReceiver(broadcastReceiver, filter);
        }

        protected override void OnPause()
        {
            // Pairs with the RegisterReceiver call in OnResume, since Android throws when a
            // receiver that is not registered is unregistered.
            UnregisterReceiver(broadcastReceiver);
            broadcastReceiver = null;
            base.OnPause();
        }

        public override void OnUserInteraction()
        {
            base.OnUserInteraction();
            PosApplication?.ScreenTouched();
        }

        public void AddObserver(IBroadcastObserver observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }
        }

        public void RemoveObserver(IBroadcastObserver observer)
        {
            observers.Remove(observer);
        }

        public virtual void BroadcastReceived(Intent intent)
        {
            // Loops over a copy, so an observer can remove itself inside its callback without
            // breaking the enumeration.
            foreach (var observer in observers.ToArray())
            {
                observer.BroadcastReceived(intent);
            }

            // Acts only when a terminal user is set. Once Logoff clears the user, further log-off
            // broadcasts do not open the login screen again.
            if (intent.Action == BroadcastUtils.Logoff && AppData.Terminal != null && AppData.Terminal.User != null)
            {
                Logoff();
            }
        }

        public void StartReplicationTimer()
        {
            PosApplication?.StartReplicationTimer();
        }

        /// <summary>
        /// Called once the staff member is logged in: starts the terminal's auto log-off.
        /// </summary>
        public void LoggedIn()
        {
            PosApplication?.Login(AppData.TerminalGetCurrent(this).AutoLogOffAfterMin);
        }

        /// <summary>
        /// Logs the staff member off and goes back to the login screen, closing the screens above it.
        /// </summary>
        public void Logoff()
        {
            // Steps run in order: the application's log-on state ends, the terminal's user is
            // cleared, the saved staff flag is removed, and only then does navigation start.
            PosApplication?.Logoff();
            AppData.TerminalGetCurrent(this).User = null;
            PreferenceUtils.Remove(this, PreferenceUtils.StaffLoggedIn);

            var intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            // With ClearTop and SingleTop, a LoginActivity already in the stack is reused, and the
            // screens above it are closed instead of a second login screen being stacked.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        /// <summary>
        /// For activities that put fragments in containers of their own: what OnAttachFragment does, without
        /// touching the content frame.
        /// </summary>
        protected void OnAttachFragmentSkipContent(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
        }

        /// <summary>
        /// Holds the activity and forwards every broadcast to BroadcastReceived, so subclasses that
        /// override that method see it too.
        /// </summary>
        private class PosBroadcastReceiver : BroadcastReceiver
        {
            private readonly PosActivity activity;

            public PosBroadcastReceiver(PosActivity activity)
            {
                this.activity = activity;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                activity.BroadcastReceived(intent);
            }
        }
    }
}
