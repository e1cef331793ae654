// Stand-in for Mono.Android's Android.Content.PM.ConfigChanges: the [Activity] ConfigurationChanges values the app names.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}
