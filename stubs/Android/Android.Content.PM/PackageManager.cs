// Stand-in for Mono.Android's Android.Content.PM.PackageManager: only the app itself is installed on the device.
using System;
using Android.Runtime;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // Always null, even for the app's own package, which on a device gets its launcher
            // intent.
            return null;
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Device.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo(packageName);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}
