/*
 * One entry of a transaction history: its ids, store, terminal and time.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class TransactionHistoryDTO
    {
        public string TransactionId { get; set; }
        public string TransactionNumber { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public DateTime TransactionDateTime { get; set; }
    }
}
