// Stand-in for HockeySDK.Xamarin's HockeyApp.Android.Utils.HockeyLog: the SDK's log level, unused here.
namespace HockeyApp.Android.Utils
{
    public static class HockeyLog
    {
        public static int LogLevel { get; set; }
    }
}
