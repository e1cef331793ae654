/*
 * Delegate shape for a scanned code, plus the code categories reported with it.
 */
namespace DordaVia.Infrastructure.ExternalAccessory.BarcodeScanner
{
	public delegate void BarcodeScannedEventHandler(string code, BarcodeType type);

	public enum BarcodeType
	{
		Unknown,
		Barcode,
		QRCode
	}
}
