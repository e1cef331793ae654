// Stand-in for Mono.Android's Android.Util.Base64Flags.
namespace Android.Util
{
    public enum Base64Flags
    {
        Default = 0
    }
}
