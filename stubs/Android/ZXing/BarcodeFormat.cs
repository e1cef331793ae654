// Stand-in for ZXing.Net.Mobile's ZXing.BarcodeFormat: the formats the app asks the camera scanner for.
namespace ZXing
{
    public enum BarcodeFormat
    {
        CODE_39 = 4,
        CODE_93 = 8,
        CODE_128 = 16,
        EAN_8 = 64,
        EAN_13 = 128,
        QR_CODE = 2048
    }
}
