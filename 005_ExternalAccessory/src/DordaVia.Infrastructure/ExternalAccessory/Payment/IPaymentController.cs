using System.Threading.Tasks;

namespace DordaVia.Infrastructure.ExternalAccessory.Payment
{
	/// <summary>
	/// IPaymentController is the interface for the controller to implement in the Xamarin project.
	/// </summary>
	public interface IPaymentController
	{
		/// <summary>
		/// BasicPaymentModel.MakePaymentAsync calls these in declaration order, one after another.
		/// </summary>
		Task FinalizePendingTransactionAsync();
		Task CapturePaymentAsync();
		Task SaveTenderLinesAsync();
		Task PrintTenderLineAsync();
	}
}
