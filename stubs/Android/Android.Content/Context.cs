// Stand-in for Mono.Android's Android.Content.Context: resources, preferences, activities, broadcasts and system services.
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Resources Resources => Device.Resources;

        public virtual string PackageName => Device.PackageName;

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public string GetString(int resId, params object[] formatArgs)
        {
            return Resources.GetString(resId, formatArgs);
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.Host.StartActivity(this, null, intent, -1);
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(name);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            // Every name but the connectivity service gives null here; a device serves many more
            // system services.
            return name == ConnectivityService ? new ConnectivityManager() : null;
        }

        public virtual void SendBroadcast(Intent intent)
        {
            Device.Host.SendBroadcast(intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Device.Host.RegisterReceiver(this, receiver, filter);
            // Always null; Android returns the current sticky broadcast matching the filter, if
            // there is one.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            Device.Host.UnregisterReceiver(receiver);
        }
    }
}
