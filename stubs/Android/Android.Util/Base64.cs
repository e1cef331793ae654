// Stand-in for Mono.Android's Android.Util.Base64.
using System;

namespace Android.Util
{
    public static class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags)
        {
            // The flags are ignored here.
            return Convert.FromBase64String(str);
        }
    }
}
