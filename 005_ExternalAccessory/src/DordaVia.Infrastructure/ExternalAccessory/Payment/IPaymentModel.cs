using System.Threading.Tasks;

namespace DordaVia.Infrastructure.ExternalAccessory.Payment
{
	///<summary>
	///Interface for the logic behind a transaction
	///</summary>
	public interface IPaymentModel
	{
		/// <summary>
		/// In BasicPaymentModel the result is true once every step finishes, and failures surface
		/// as exceptions from the task.
		/// </summary>
		Task<bool> MakePaymentAsync();
	}
}
