// Stand-in for Mono.Android's Android.Views.GravityFlags.
using System;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Center = 17
    }
}
