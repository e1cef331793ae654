// Stand-in for Mono.Android's Android.Content.Res.Configuration: the locale and the screen size (a phone's).
using Java.Util;

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Locale Locale { get; set; } = Locale.Default;

        /// <summary>
        /// Android reports the device's own width; this stub starts at a fixed 360.
        /// </summary>
        public int SmallestScreenWidthDp { get; set; } = 360;
    }
}
