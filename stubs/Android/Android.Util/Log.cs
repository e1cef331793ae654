// Stand-in for Mono.Android's Android.Util.Log: log lines go to the debug output (there is no logcat).
namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
            return 0;
        }
    }
}
