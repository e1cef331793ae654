/*
 * One tender line as carried between storage and the domain: tender type, store, terminal, staff,
 * amount and currency, time, void flag, the payment, and card payment details.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Payments;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class TenderLineDTO
    {
        public int lineNo { get; set; }
        public string tenderTypeId { get; set; }
        public string storeId { get; set; }
        public string terminalId { get; set; }
        public string staffId { get; set; }
        public decimal amount { get; set; }
        public string currencyCode { get; set; }
        public DateTime dateTime { get; set; }
        public bool voided { get; set; }
        /// <summary>
        /// The Payment object travels with the plain fields above.
        /// </summary>
        public Payment payment { get; set; }

        public string EFTAuthCode { get; set; }
        public string EFTCardName { get; set; }
        public string EFTCardNumber { get; set; }
        public string EFTCardType { get; set; }
        public string EFTMessage { get; set; }
        public string EFTTransactionId { get; set; }
        public CardPayment.VerificationMethod EFTVerificationMethod { get; set; }
        /// <summary>
        /// TransactionType and AuthorizationStatus come from the payments domain.
        /// </summary>
        public PaymentTransactionType TransactionType { get; set; }
        public AuthorizationStatus AuthorizationStatus { get; set; }
        /// <summary>
        /// Receipt info is kept here as one serialized string, not as structured fields.
        /// </summary>
        public string serializedReceiptInfoDict { get; set; }
    }
}
