// Stand-in for the Android system behind Mono.Android: the device the app runs on, as the device host set it up.
using Android.Content.Res;

namespace Android.Runtime
{
    internal static class Device
    {
        internal const string AndroidId = "6d2f8c41a95e07b3";

        internal static IDeviceHost Host;

        internal static ResourceTable Table;

        internal static Resources Resources;

        internal static string PackageName;
    }
}
