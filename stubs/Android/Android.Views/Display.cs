// Stand-in for Mono.Android's Android.Views.Display: the screen the resources' display metrics describe.
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class Display : Java.Lang.Object
    {
        internal Display()
        {
        }

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var metrics = Device.Resources.DisplayMetrics;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.HeightPixels = metrics.HeightPixels;
            outMetrics.Density = metrics.Density;
        }
    }
}
