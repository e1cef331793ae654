/*
 * Defines the EFT terminal contract. It has synchronous operations for connecting, paying,
 * reversing, refunding and looking up a previous payment, each paired with a Task-returning
 * counterpart. It also holds the status, verification and transaction-type enums used by the
 * result models.
 */
using System.Threading.Tasks;

namespace DordaVia.Infrastructure.ExternalAccessory.EFT
{
    public enum AuthorizationStatus
	{
		/// <summary>
		/// Approved is the zero value, so a status field that was never set reads as Approved.
		/// </summary>
		Approved = 0,
		Declined,
		Cancelled,
		Failure,
		UserRejected
	}

    public enum EFTVerificationMethod
    {
        None = 0,
        Signature,
        OnlinePIN,
        OfflinePIN,
        OnlinePINAndSignature,
        OfflinePINAndSignature,
        Unknown
    }

	public enum PaymentTransactionType
	{
		Purchase,
		Reversal,
		Refund
	}

	public delegate void OnSendOfflinesResponseReceived(AuthorizationStatus authorizationStatus, System.Collections.Generic.Dictionary<string, string> eftReceiptInfo);

    /// <summary>
    /// Interface for access to EFT devices
    /// </summary>
    public interface IEFT
    {
        #region Synchronous methods
        bool HasJournalScreen { get; }
		bool OpenConnection();
		bool CloseConnection();
		PaymentResponse RequestPayment(PaymentRequest paymentRequest);
		ReversalResponse RequestReversal(ReversalRequest reversalRequest);
		RefundResponse RequestRefund(RefundRequest refundRequest);
		/// <summary>
		/// The id defaults to an empty string; what an empty id selects is decided by the
		/// implementation.
		/// </summary>
		PaymentResponse TransactionGetPreviousPayment(string eftTransactionId = "");
		#endregion

		#region Asynchronous methods
		Task<bool> OpenConnectionAsync();
		Task<bool> CloseConnectionAsync();
		Task<PaymentResponse> RequestPaymentAsync(PaymentRequest paymentRequest);
		Task<ReversalResponse> RequestReversalAsync(ReversalRequest reversalRequest);
		Task<RefundResponse> RequestRefundAsync(RefundRequest refundRequest);
		Task<PaymentResponse> TransactionGetPreviousPaymentAsync(string eftTransactionId = "");
		#endregion
	}
}
