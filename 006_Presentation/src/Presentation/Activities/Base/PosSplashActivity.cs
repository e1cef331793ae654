/*
 * Launcher screen that sets a default language if none is chosen, shows a centred splash image,
 * and makes sure camera, phone state and storage permissions are granted before opening the login
 * screen. The check runs once on resume; if anything is missing, the system dialog is shown and
 * the flow continues in OnRequestPermissionsResult. A denial shows a message that either closes
 * the screen or sends the user to the app settings, and on returning from there the next resume
 * repeats the check.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Presentation.Activities.Login;
using Android;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.Base
{
    [Activity(Theme = "@style/ApplicationThemeNoActionBar", MainLauncher = true)]
    public class PosSplashActivity : PosActivity
    {
        /// <summary>
        /// Guards against starting the check or the login twice across resumes; it is cleared only
        /// when the user is sent to settings, so the next resume checks again.
        /// </summary>
        private bool initialized;

        protected override void OnCreate(Bundle bundle)
        {
            // The locale is set before base.OnCreate, so the rest of creation runs with it.
            if(!LocaleUtils.IsLanguageSet(this))
            {
                LocaleUtils.SetLocale(this, LocaleUtils.DefaultLanguage.Code);
            }
            base.OnCreate(bundle);

            FrameLayout frameLayout = new FrameLayout(this);
            frameLayout.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            frameLayout.SetBackgroundResource(Resource.Color.primary);

            ImageView splash = new ImageView(this);
            var margin = Resources.GetDimensionPixelSize(Resource.Dimension.splashscreen_margin);
            FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParams.Gravity = GravityFlags.Center; //splashscreen is not always portrait, so center
            // The bottom margin is eight times the others, e.g. 16 px on the sides and top and 128
            // px at the bottom, which lifts the image above the centre.
            layoutParams.SetMargins(margin, margin, margin, margin * 8);
            splash.LayoutParameters = layoutParams;
            splash.SetImageResource(Resource.Drawable.splashscreen);
        
            frameLayout.AddView(splash);

            SetContentView(frameLayout);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (!initialized)
            {
                initialized = true;
                if (CheckPermissions())
                {
                    GoToLogin(true);
                }
            }
        }

        private async void GoToLogin(bool delay)
        {
            if (delay)
            {
                await Task.Delay(2000);
            }

            var intent = new Intent();
            intent.SetClass(this, typeof(LoginActivity));
            // Extras from the launching intent are passed on to the login screen.
            if (Intent.Extras != null)
            {
                intent.PutExtras(Intent.Extras);
            }
            StartActivity(intent);
            // Finishing removes the splash screen from the back stack.
            Finish();
        }

        private bool CheckPermissions()
        {
            // If any one permission is missing, all four are requested with request code 0; the
            // answer arrives in OnRequestPermissionsResult, so false here means wait rather than
            // fail.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) != Permission.Granted ||
                ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadExternalStorage) != Permission.Granted ||
                ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadPhoneState) != Permission.Granted ||
                ContextCompat.CheckSelfPermission(this, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new string[]{ Manifest.Permission.Camera, 
                                                                 Manifest.Permission.ReadExternalStorage, 
                                                                 Manifest.Permission.ReadPhoneState,
                                                                 Manifest.Permission.WriteExternalStorage
                }, 0);   
                return false;
            }
            return true;            
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Only the first denied permission is handled before the method returns; an empty
            // result, as when the request is cancelled, skips the loop and falls through to a new
            // check below.
            for (int i = 0; i < grantResults.Length; i++)
            {
                if (grantResults[i] == Permission.Denied)
                {
                    // True means the user can still be asked, so this dialog only explains and
                    // closes the screen on OK.
                    if (ActivityCompat.ShouldShowRequestPermissionRationale(this, permissions[i]))
                    {
                        
                        var builder = new AlertDialog.Builder(this);
                        builder.SetMessage(Resource.String.txt_permissionerror_md);
                        builder.SetPositiveButton(Resource.String.button_ok, (sender, args) =>
                        {
                            Finish();
                        });
                        builder.Show();
                    }
                    else
                    {
                        // Otherwise the system will not ask again, so the user is sent to this
                        // app's settings page to grant the permission there.
                        var builder = new AlertDialog.Builder(this);
                        builder.SetMessage(GetString(Resource.String.txt_permissionerror_md) + System.Environment.NewLine + GetString(Resource.String.txt_permissionerror_md_settings));
                        builder.SetPositiveButton(Resource.String.button_ok, (sender, args) =>
                        {
                            Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
                            Android.Net.Uri uri = Android.Net.Uri.FromParts("package", PackageName, null);
                            intent.SetData(uri);
                            StartActivityForResult(intent, 1);
                            initialized = false;
                        });
                        builder.Show();
                    }
                    return;
                }
            }
            
            // The grants are checked once more before the delayed move to login, and anything
            // still missing is requested again.
            if (CheckPermissions())
            {
                GoToLogin(true);
            }
        }
    }
}
