// Stand-in for HockeySDK.Xamarin's HockeyApp.Android.CrashManager: crash reporting, which does nothing here.
namespace HockeyApp.Android
{
    public static class CrashManager
    {
        public static void Register(global::Android.Content.Context context)
        {
        }
    }
}
