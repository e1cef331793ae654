// Stand-in for Mono.Android's Android.Content.PM.PackageInfo: an installed package.
namespace Android.Content.PM
{
    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo(string packageName)
        {
            PackageName = packageName;
        }

        public string PackageName { get; }
    }
}
