// Stand-in for Mono.Android's Android.App.Application: the app's process-wide context, created by the device host.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Application : Context
    {
        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }
    }
}
