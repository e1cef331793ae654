/*
 * Scanner contract exposing connection open and close, scan mode selection, power control and a
 * BarcodeScanned event for decoded codes, alongside enums listing device kinds and scan modes.
 */
namespace DordaVia.Infrastructure.ExternalAccessory.BarcodeScanner
{
	public enum BSDeviceType { None, Fake, PowaPos, VerifonePoint, PayEx };

	public enum ScanMode { Scan1DMode, Scan2DMode, SingleScanMode, MultiScanMode };

	public interface IBarcodeScanner
	{
        BSDeviceType BSDeviceType { get; }

        bool ShowCameraScanner { get; }

		void OpenScannerConnection();

		void CloseScannerConnection();

		void SetScanMode(ScanMode mode);

		void PowerOnScanner();

		void PowerOffScanner();

		event BarcodeScannedEventHandler BarcodeScanned;
	}
}
