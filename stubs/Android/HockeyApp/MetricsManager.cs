// Stand-in for HockeySDK.Xamarin's HockeyApp.Android.Metrics.MetricsManager: usage metrics, which do nothing here.
namespace HockeyApp.Android.Metrics
{
    public static class MetricsManager
    {
        public static void Register(global::Android.App.Application application)
        {
        }
    }
}
