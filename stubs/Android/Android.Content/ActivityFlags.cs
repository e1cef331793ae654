// Stand-in for Mono.Android's Android.Content.ActivityFlags: the intent flags the app sets.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        SingleTop = 0x20000000
    }
}
