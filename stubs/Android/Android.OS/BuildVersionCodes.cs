// Stand-in for Mono.Android's Android.OS.BuildVersionCodes.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        NMr1 = 25
    }
}
