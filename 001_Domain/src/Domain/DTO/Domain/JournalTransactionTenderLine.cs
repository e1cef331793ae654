/*
 * One tender line of a journal transaction: the tender type and description, date, net and tax
 * amounts with the tax percentage, and the card payment fields.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class JournalTransactionTenderLine
    {
        public JournalTransactionTenderType TenderType { get; set; }
        public string TenderDescription { get; set; }
        public DateTime TransDate { get; set; }
        public Money NetAmount { get; set; }
        public Money TAXAmount { get; set; }
        public decimal TAXPercentage { get; set; }
        /// <summary>
        /// The EFT fields hold the card payment's authorisation code, card name and number, message
        /// and transaction id.
        /// </summary>
        public string EFTAuthCode { get; set; }
        public string EFTCardName { get; set; }
        public string EFTCardNumber { get; set; }
        public string EFTMessage { get; set; }
        public string EFTTransactionId { get; set; }
        /// <summary>
        /// Uses the verification method enum nested in CardPayment.
        /// </summary>
        public CardPayment.VerificationMethod EFTVerificationMethod { get; set; }
    }
}
