// Stand-in for Mono.Android's Android.OS.Build: the device's Android version (7.1).
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.NMr1;
        }
    }
}
