/*
 * Entry activity for login. On every creation it registers the HockeyApp crash and metrics
 * managers and sets verbose logging. Only on first creation does it host a LoginFragment, which
 * gets the launching intent's extras as its arguments.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Presentation.Activities.Base;

namespace Presentation.Activities.Login
{
	[Activity (ConfigurationChanges=ConfigChanges.Orientation | ConfigChanges.ScreenSize)]			
	public class LoginActivity : PosActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
            base.OnCreate (bundle);
            HockeyApp.Android.CrashManager.Register(this);
            HockeyApp.Android.Metrics.MetricsManager.Register(Application);
            HockeyApp.Android.Utils.HockeyLog.LogLevel = (int)Android.Util.LogPriority.Verbose;
            if (bundle == null)
			{
				var fragment = LoginFragment.NewInstance ();
				// Passing the extras lets the fragment read deep-link login values such as the
				// staff id and password.
				fragment.Arguments = Intent.Extras;
			
				Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction ();
				transaction.Replace (ContentId, fragment);
				transaction.Commit ();			
			}
		}

		protected override void OnResume ()
		{
			base.OnResume ();
		}

		protected override void OnPause ()
		{
			base.OnPause ();
		}
	}
}
