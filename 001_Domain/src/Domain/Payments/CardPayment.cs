/*
 * Holds the card details, the terminal's codes and message, how the card was verified, the
 * authorization status and the transaction type as plain settable properties.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Payments
{
    /// <summary>
    /// A payment by card, with what the payment terminal answered.
    /// </summary>
    public class CardPayment : Payment
    {
        /// <summary>
        /// The way the card was verified; a new payment starts at Unset, the enum's zero value.
        /// </summary>
        public enum VerificationMethod
        {
            Unset,
            Chip,
            Contactless,
            Manual,
            MagStripe,
            Online,
            Unkown
        }

        public CardPayment()
        {
            // Starts as an empty dictionary, so receipt lines can be added without a null check.
            ReceiptInfo = new Dictionary<string, string>();
        }

        public string AuthenticationCode { get; set; }

        public string CardNumber { get; set; }

        public string CardType { get; set; }

        public string EFTMessage { get; set; }

        public string EFTTransactionId { get; set; }

        public VerificationMethod EFTVerificationMethod { get; set; }

        public AuthorizationStatus AuthorizationStatus { get; set; }

        public PaymentTransactionType TransactionType { get; set; }

        /// <summary>
        /// The payment terminal's receipt lines, by name.
        /// </summary>
        public Dictionary<string, string> ReceiptInfo { get; set; }
    }
}
