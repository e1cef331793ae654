/*
 * One transaction in a journal list, with its ids, store, terminal, time, member card number and
 * amount.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class TransactionJournalEntry
    {
        public string TransactionId { get; set; }
        public string TransactionNumber { get; set; }
        public string ReceiptNumber { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public DateTime TransactionDateTime { get; set; }
        public string MemberCardNumber { get; set; }
        public Money Amount { get; set; }
    }
}
