/*
 * Plain data carriers passed to and returned from the EFT interface. Requests carry amounts and
 * currency. Responses carry the authorization status, final amounts, card and authorization
 * details, and receipt key/value pairs. A reversal names the earlier payment by transaction
 * identifier and gives a single amount instead of a breakdown.
 */
using System.Collections.Generic;

namespace DordaVia.Infrastructure.ExternalAccessory.EFT
{
	public class AmountBreakdown
	{
		/// <summary>
		/// Public fields with no enforced relation between TotalAmount and the other parts.
		/// </summary>
		public decimal TotalAmount;
		public decimal BaseAmount;
		public decimal TaxAmount;
		public decimal CashBackAmount;
		public decimal SurchargeAmount;
		public decimal ExtraAmount;

	}

	public class EFTPaymentInfo
	{
		public string eftTransactionId;
		public string authCode;
		public string cardNumber;
		public string cardType;
		public string eftMessage;
		public EFTVerificationMethod eftVerificationMethod;

		/// <summary>
		/// Strings start as empty rather than null and the verification method as Unknown, so
		/// fields a terminal never fills need no null checks.
		/// </summary>
		public EFTPaymentInfo()
		{
			eftTransactionId = string.Empty;
			authCode = string.Empty;
			cardNumber = string.Empty;
			cardType = string.Empty;
			eftMessage = string.Empty;
			eftVerificationMethod = EFTVerificationMethod.Unknown;
		}
	}

	public class PaymentRequest
	{
		public AmountBreakdown AmountBreakdown { get; set; }
		public string CurrencyCode { get; set; }
		public bool OfflinePayment { get; set; }
	}

	public class PaymentResponse
	{
		public AuthorizationStatus AuthorizationStatus { get; set; }
		public AmountBreakdown AmountBreakdown { get; set; }
        public EFTPaymentInfo EftPaymentInfo { get; set; }
		public Dictionary<string, string> EftReceiptInfo { get; set; }
	}
	public class ReversalRequest
	{
		/// <summary>
		/// One decimal amount rather than a breakdown, used with EftTransactionIdentifier to name
		/// the payment being reversed.
		/// </summary>
		public decimal Amount { get; set; }
		public string PaymentType { get; set; }
		public string EftTransactionIdentifier { get; set; }
	}
	public class ReversalResponse
	{
		public AuthorizationStatus AuthorizationStatus { get; set; }
		public AmountBreakdown AmountBreakdown { get; set; }
        public EFTPaymentInfo EftPaymentInfo { get; set; }
        public Dictionary<string, string> EftReceiptInfo { get; set; }		
        public string EftTransactionId { get; set; }
		public string ReversedTransactionReference { get; set; }
		
	}

	public class RefundRequest
	{
		public AmountBreakdown AmountBreakdown { get; set; }
		public string CurrencyCode { get; set; }
	}
	public class RefundResponse
	{
		public AuthorizationStatus AuthorizationStatus { get; set; }
		public AmountBreakdown AmountBreakdown { get; set; }
        public EFTPaymentInfo EftPaymentInfo { get; set; }
        public Dictionary<string, string> EftReceiptInfo { get; set; }
	}
}
