// Stand-in for Xamarin.Android.Support.Compat's Android.Support.V4.App.ActivityCompat: permission requests are granted.
using Android.App;
using Android.Runtime;
using Android.Support.V4.Content;

namespace Android.Support.V4.App
{
    public class ActivityCompat : ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Device.Host.RequestPermissions(activity, permissions, requestCode);
        }

        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            // Always false here; Android answers from earlier denials.
            return false;
        }
    }
}
