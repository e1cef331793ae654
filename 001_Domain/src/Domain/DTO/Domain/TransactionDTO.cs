/*
 * Holds a transaction's header fields, manual total discount, customer and member data, its item,
 * income or expense and tender lines, published offers and table details, all as plain settable
 * values.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    /// <summary>
    /// A transaction as read back from the device's database or the back office, before it is built into a RetailTransaction.
    /// </summary>
    public class TransactionDTO
    {
        public string Id { get; set; }
        public string TransactionNo { get; set; }
        public string ReceiptNo { get; set; }
        public DateTime BeginDate { get; set; }
        public string CurrencyCode { get; set; }
        public string CustomerId { get; set; }
        public string CustDiscGroup { get; set; }
        public string MemberCardNo { get; set; }
        public string MemberPriceGroupCode { get; set; }
        /// <summary>
        /// The manual total discount is held both as an amount and as a percentage.
        /// </summary>
        public decimal ManualTotalDiscountAmount { get; set; }
        public decimal ManualTotalPercentage { get; set; }

        /// <summary>
        /// Unlike the other members, this holds a repository, not a value.
        /// </summary>
        public IItemRepository iItemLocalRepository { get; set; }

        /// <summary>
        /// Every list starts empty through its initializer, so it is null only if a caller sets it
        /// to null.
        /// </summary>
        public List<ItemLineDTO> itemLines { get; set; } = new List<ItemLineDTO>();
        public List<IncomeExpenseLineDTO> incomeExpenseLines { get; set; } = new List<IncomeExpenseLineDTO>();
        public List<TenderLineDTO> tenderLines { get; set; } = new List<TenderLineDTO>();
        public List<PublishedOffer> PublishedOffers { get; set; } = new List<PublishedOffer>();

        /// <summary>
        /// The table, covers, seating capacity and hospitality type fields apply to hospitality
        /// transactions.
        /// </summary>
        public string TableId { get; set; }
        public int NumberOfCovers { get; set; }
        public string DiningTableDescription { get; set; }
        public int MaxSeatingCapacity { get; set; }
        public string HospTypeId { get; set; }
    }
}
