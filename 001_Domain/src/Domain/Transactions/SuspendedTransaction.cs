/*
 * Holds one suspended transaction's amounts, currency, customer, receipt, store, terminal, staff
 * and date as freely settable properties; only the id goes to the EntityBase constructor.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// A transaction suspended in the back office, as listed for recall.
    /// </summary>
    public class SuspendedTransaction : EntityBase
    {
        /// <summary>
        /// Only the id is set here; amounts start at zero, strings at null and Date at
        /// DateTime.MinValue until assigned.
        /// </summary>
        public SuspendedTransaction(string id) : base(id)
        {
        }

        public decimal Amount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal VatAmount { get; set; }
        public string CurrencyCode { get; set; }
        public string CustomerId { get; set; }
        public string ReceiptNumber { get; set; }
        public string SearchKey { get; set; }
        public string StoreId { get; set; }
        public string StoreName { get; set; }
        public string Terminal { get; set; }
        public string Staff { get; set; }
        public DateTime Date { get; set; }
    }
}
