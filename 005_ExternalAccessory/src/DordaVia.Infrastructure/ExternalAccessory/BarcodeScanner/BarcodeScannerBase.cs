/*
 * Abstract base that implements the scanner interface by declaring every member abstract. Concrete
 * device classes must supply connection handling, scan mode, power control and the scan event. It
 * adds no shared behaviour of its own.
 */
namespace DordaVia.Infrastructure.ExternalAccessory.BarcodeScanner
{
    public abstract class BarcodeScannerBase : IBarcodeScanner
	{
        public abstract BSDeviceType BSDeviceType
        {
            get;
        }

		public abstract bool ShowCameraScanner
		{
			get;
		}

		public abstract void OpenScannerConnection();

		public abstract void CloseScannerConnection();

		public abstract void SetScanMode(ScanMode mode);

		public abstract void PowerOnScanner();

		public abstract void PowerOffScanner();

		public abstract event BarcodeScannedEventHandler BarcodeScanned;
	}
}
