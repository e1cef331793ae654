// Stand-in for Mono.Android's Android.Util.DisplayMetrics: a phone screen, 720 x 1280 pixels at density 2.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 720;

        public int HeightPixels { get; set; } = 1280;

        public float Density { get; set; } = 2f;
    }
}
