// Stand-in for Xamarin.Android.Support.Compat's GravityCompat; it sits beside DrawerLayout in Android.Support.V4.Widget
// because that is where the app's drawer activity finds it.
namespace Android.Support.V4.Widget
{
    public class GravityCompat : Java.Lang.Object
    {
        public const int Start = 8388611;
    }
}
