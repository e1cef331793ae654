// Stand-in for Xamarin.Android.Support.Compat's Android.Support.V4.Content.ContextCompat: colours from the app's
// Resources/values, and every permission granted.
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id)
        {
            return Device.Table.GetColor(id);
        }

        /// <summary>
        /// Always Granted here, unlike Android, which reports Denied for a permission the app has
        /// not been granted.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Permission.Granted;
        }
    }
}
