using System.Threading.Tasks;
using DordaVia.Infrastructure.ExternalAccessory.ExternalAccessoryManagement;

namespace DordaVia.Infrastructure.ExternalAccessory.EFT
{
    /// <summary>
    /// Base class that implements the standard IEFT interface without specifying the details
    /// of operation.
    /// </summary>
    public abstract class EFTBase : IEFT
	{
		/// <summary>
		/// True if the device has a journal screen
		/// </summary>
		public abstract bool HasJournalScreen { get; }

		/// <summary>
		/// Open the EFT connection
		/// </summary>
		public abstract bool OpenConnection();

		/// <summary>
		/// Close the EFT connection
		/// </summary>
		public abstract bool CloseConnection();

		/// <summary>
		/// Initiate payment request
		/// </summary>
		/// <param name="paymentRequest"><see cref="PaymentRequest"/></param>
		/// <returns>Amounts</returns>
		public abstract PaymentResponse RequestPayment(PaymentRequest paymentRequest);

		/// <summary>
		/// Initiate reversal request for an already completed payment using the EFTTransactionIdentifier
		/// Partial reversals are allowed.
		/// </summary>
		/// <param name="reversalRequest"><see cref="ReversalRequest"/></param>
		/// <returns>Amounts</returns>
		public abstract ReversalResponse RequestReversal(ReversalRequest reversalRequest);

		/// <summary>
		/// Initiate refund request for an already completed payment using the EFTTransactionIdentifier
		/// </summary>
		/// <param name="refundRequest"><see cref="RefundRequest"/></param>
		/// <returns>Amounts</returns>
		public abstract RefundResponse RequestRefund(RefundRequest refundRequest);

		/// <summary>
		/// Use to retrieve the result of the payment transaction previously made with the supplied EFTTransactionId,
		/// a filter of payment transactions to list with.
		/// </summary>
		/// <param name="eftTransactionId"></param>
		/// <returns>Return <PaymentResponse>PaymentResponse</returns>
		public abstract PaymentResponse TransactionGetPreviousPayment(string eftTransactionId = "");

		/// <summary>
		/// Open the EFT connection
		/// </summary>
		/// <returns>Task<bool></returns>
		public async Task<bool> OpenConnectionAsync()
		{
			// The Async wrappers run the synchronous call on a thread-pool thread, so a blocking
			// device call does not hold the caller's thread. Exceptions thrown by the synchronous
			// method surface when the task is awaited.
			return await Task.Run(() => OpenConnection());
		}

		/// <summary>
		/// Close the EFT connection
		/// </summary>
		/// <returns>Task<bool></returns>
		public async Task<bool> CloseConnectionAsync()
		{
			// This does not check whether a connection is open; that is left to the concrete
			// CloseConnection.
			return await Task.Run(() => CloseConnection());
		}

		/// <summary>
		/// Initiate payment request
		/// </summary>
		/// <param name="paymentRequest"></param>
		/// <returns>Amounts</returns>
		public async Task<PaymentResponse> RequestPaymentAsync(PaymentRequest paymentRequest)
		{
			// The lambda captures the request reference. Changes the caller makes before the task
			// runs are therefore seen by RequestPayment.
			return await Task.Run(() => RequestPayment(paymentRequest));
		}

		/// <summary>
		/// Initiate reversal request for an already completed payment using the EFTTransactionIdentifier
		/// Partial reversals are allowed.
		/// </summary>
		/// <param name="reversalRequest"></param>
		/// <returns>Amounts</returns>
		public async Task<ReversalResponse> RequestReversalAsync(ReversalRequest reversalRequest)
		{
			return await Task.Run(() => RequestReversal(reversalRequest));
		}

		/// <summary>
		/// Initiate refund request for an already completed payment using the EFTTransactionIdentifier
		/// </summary>
		/// <param name="refundRequest"></param>
		/// <returns>Amounts</returns>
		public async Task<RefundResponse> RequestRefundAsync(RefundRequest refundRequest)
		{
			return await Task.Run(() => RequestRefund(refundRequest));
		}

		/// <summary>
		/// Use to retrieve the result of the payment transaction previously made with the supplied EFTTransactionId,
		/// a filter of payment transactions to list with.
		/// </summary>
		/// <param name="eftTransactionId"></param>
		/// <returns>Return <PaymentResponse/></returns>
		public async Task<PaymentResponse> TransactionGetPreviousPaymentAsync(string eftTransactionId = "")
		{
			// The default matches the synchronous overload, so both forms receive the same
			// argument when no id is given.
			return await Task.Run(() => TransactionGetPreviousPayment(eftTransactionId));
		}
	}
}
