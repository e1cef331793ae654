/*
 * A posted transaction as a journal shows it: its ids and numbers, store, terminal, staff, time,
 * and its sale and tender lines.
 */
using System;
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class JournalTransaction
    {
        public string TransactionId { get; set; }
        public string TransactionNumber { get; set; }
        public string ReceiptNumber { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public DateTime TransactionDateTime { get; set; }
        /// <summary>
        /// Both line lists start empty through their initializers.
        /// </summary>
        public List<JournalTransactionSaleLine> SaleLines { get; set; } = new List<JournalTransactionSaleLine>();
        public List<JournalTransactionTenderLine> TenderLines { get; set; } = new List<JournalTransactionTenderLine>();
    }
}
