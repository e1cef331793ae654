// Stand-in for ZXing.Net.Mobile's ZXing.Mobile.MobileBarcodeScanner: the camera scan returns the code the device
// host's scan command supplies.
using System.Threading.Tasks;
using Android.Runtime;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public static void Initialize(Android.App.Application app)
        {
        }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            return Device.Host.Scan();
        }
    }
}
