// Stand-in for Mono.Android's Android.Util.LogPriority.
namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3
    }
}
