/*
 * Runs a payment as four fixed steps on a caller-supplied controller, awaiting each one before
 * starting the next. An exception from any step propagates and skips the remaining steps.
 */
using DordaVia.Infrastructure.ExternalAccessory.ExternalAccessoryManagement;
using DordaVia.Infrastructure.ExternalAccessory.BarcodeScanner;
using System.Threading.Tasks;
using System;

namespace DordaVia.Infrastructure.ExternalAccessory.Payment
{
	public class BasicPaymentModel : IPaymentModel
	{
		///<summary>
		///BasicPaymentModel Constructor
		///</summary>
		///<param name="paymentController">IPaymentController(implemented by caller App/Xamarin project)</param>
		public BasicPaymentModel(IPaymentController paymentController)
		{
			this.paymentController = paymentController;
		}

		public async Task<bool> MakePaymentAsync()
		{
			await paymentController.FinalizePendingTransactionAsync();

			await paymentController.CapturePaymentAsync();

			await paymentController.SaveTenderLinesAsync();

			await paymentController.PrintTenderLineAsync();

			// True only means that no step threw; the controller steps return no success value of
			// their own.
			return true;
		}
		private IPaymentController paymentController;
	}
}
