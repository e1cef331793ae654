// Stand-in for Mono.Android's Android.App.ApplicationAttribute: marks the app's Application class, which the device
// host creates at start.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }
}
