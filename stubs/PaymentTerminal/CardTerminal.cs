// Stand-in for a card payment terminal (the device an EFT driver talks to): it approves every payment of a
// positive amount while its connection is open, answers reversals of its previous payment and refunds, and
// remembers its previous payment. No card is read and nothing leaves the process.
using System.Collections.Generic;
using DordaVia.Infrastructure.ExternalAccessory.EFT;

namespace PaymentTerminal
{
    public class CardTerminal : EFTBase
    {
        public const string CardNumber = "************0019";
        public const string CardType = "VISA";

        private bool connected;
        private int transactionCounter;
        private PaymentResponse previousPayment;

        public override bool HasJournalScreen
        {
            get { return false; }
        }

        public override bool OpenConnection()
        {
            connected = true;
            return true;
        }

        public override bool CloseConnection()
        {
            connected = false;
            return true;
        }

        public override PaymentResponse RequestPayment(PaymentRequest paymentRequest)
        {
            var status = Authorize(paymentRequest.AmountBreakdown.TotalAmount);
            previousPayment = new PaymentResponse
            {
                AuthorizationStatus = status,
                AmountBreakdown = paymentRequest.AmountBreakdown,
                EftPaymentInfo = NewPaymentInfo(status, "Purchase"),
                EftReceiptInfo = ReceiptInfo(status, paymentRequest.AmountBreakdown.TotalAmount, paymentRequest.CurrencyCode)
            };
            return previousPayment;
        }

        public override ReversalResponse RequestReversal(ReversalRequest reversalRequest)
        {
            bool reversible = connected && previousPayment != null
                && previousPayment.AuthorizationStatus == AuthorizationStatus.Approved
                && previousPayment.EftPaymentInfo.eftTransactionId == reversalRequest.EftTransactionIdentifier
                && previousPayment.AmountBreakdown.TotalAmount == reversalRequest.Amount;
            var status = reversible ? AuthorizationStatus.Approved : AuthorizationStatus.Declined;
            var info = NewPaymentInfo(status, "Reversal");
            if (reversible)
                previousPayment = null;
            return new ReversalResponse
            {
                AuthorizationStatus = status,
                AmountBreakdown = new AmountBreakdown { TotalAmount = reversalRequest.Amount },
                EftPaymentInfo = info,
                EftReceiptInfo = ReceiptInfo(status, reversalRequest.Amount, string.Empty),
                EftTransactionId = info.eftTransactionId,
                ReversedTransactionReference = reversible ? reversalRequest.EftTransactionIdentifier : string.Empty
            };
        }

        public override RefundResponse RequestRefund(RefundRequest refundRequest)
        {
            var status = Authorize(refundRequest.AmountBreakdown.TotalAmount);
            return new RefundResponse
            {
                AuthorizationStatus = status,
                AmountBreakdown = refundRequest.AmountBreakdown,
                EftPaymentInfo = NewPaymentInfo(status, "Refund"),
                EftReceiptInfo = ReceiptInfo(status, refundRequest.AmountBreakdown.TotalAmount, refundRequest.CurrencyCode)
            };
        }

        public override PaymentResponse TransactionGetPreviousPayment(string eftTransactionId = "")
        {
            if (previousPayment != null
                && (string.IsNullOrEmpty(eftTransactionId) || previousPayment.EftPaymentInfo.eftTransactionId == eftTransactionId))
                return previousPayment;
            return new PaymentResponse
            {
                AuthorizationStatus = AuthorizationStatus.Failure,
                AmountBreakdown = new AmountBreakdown(),
                EftPaymentInfo = new EFTPaymentInfo { eftTransactionId = eftTransactionId, eftMessage = "Transaction not found" },
                EftReceiptInfo = new Dictionary<string, string>()
            };
        }

        private AuthorizationStatus Authorize(decimal amount)
        {
            if (!connected)
                return AuthorizationStatus.Failure;
            return amount > 0 ? AuthorizationStatus.Approved : AuthorizationStatus.Declined;
        }

        private EFTPaymentInfo NewPaymentInfo(AuthorizationStatus status, string operation)
        {
            transactionCounter++;
            bool approved = status == AuthorizationStatus.Approved;
            return new EFTPaymentInfo
            {
                eftTransactionId = transactionCounter.ToString("D6"),
                authCode = approved ? "A" + transactionCounter.ToString("D5") : string.Empty,
                cardNumber = CardNumber,
                cardType = CardType,
                eftMessage = operation + " " + status,
                eftVerificationMethod = approved ? EFTVerificationMethod.OnlinePIN : EFTVerificationMethod.None
            };
        }

        private static Dictionary<string, string> ReceiptInfo(AuthorizationStatus status, decimal amount, string currencyCode)
        {
            return new Dictionary<string, string>
            {
                { "Amount", amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + currencyCode },
                { "Status", status.ToString() },
                { "Card", CardType + " " + CardNumber }
            };
        }
    }
}
