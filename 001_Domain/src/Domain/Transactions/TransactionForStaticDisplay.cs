/*
 * Holds a flat, mutable snapshot of a transaction for display: totals and receipt data plus lists
 * of sale, tender, tax, header and footer lines. The id constructor sets strings to empty, amounts
 * to zero, Date to DateTime.MinValue and every list to an empty list, so callers can append lines
 * without null checks. Terminal and Currency stay null until assigned. The parameterless
 * constructor passes an empty id to the same constructor. Of the line classes, only the sale line
 * has a constructor; the rest keep default values.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Terminals;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public class TransactionForStaticDisplay : EntityBase
    {
        public TransactionForStaticDisplay(string id) : base(id)
        {
            ReceiptNumber = string.Empty;
            Staff = string.Empty;
            Amount = 0.0m;
            // A snapshot that is never given a date shows DateTime.MinValue, not the current time.
            Date = DateTime.MinValue;
            NetAmount = 0.0m;
            VatAmount = 0.0m;
            DiscountAmount = 0.0m;
            SaleLines = new List<TransactionForStaticDisplaySaleLine>();
            TenderLines = new List<TransactionForStaticDisplayTenderLine>();
            TaxLines = new List<TransactionForStaticDisplayTaxLine>();
            HeaderLines = new List<TransactionForStacticDisplayHeaderLine>();
            FooterLines = new List<TransactionForStacticDisplayFooterLine>();
        }

        public TransactionForStaticDisplay() : this("") {}

        public string ReceiptNumber { get; set; }
        public Terminal Terminal { get; set; }
        public string Staff { get; set; }
        /// <summary>
        /// These amounts are set independently; nothing here keeps them consistent with each other
        /// or with the line lists.
        /// </summary>
        public decimal Amount { get; set; }
        public DateTime Date { get; set; }
        public decimal NetAmount { get; set; }
        public decimal VatAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public Currency Currency { get; set; }
        /// <summary>
        /// The lists have public setters, so a caller can replace them, null included.
        /// </summary>
        public List<TransactionForStaticDisplaySaleLine> SaleLines { get; set; }
        public List<TransactionForStaticDisplayTenderLine> TenderLines { get; set; }
        public List<TransactionForStaticDisplayTaxLine> TaxLines { get; set; }
        public List<TransactionForStacticDisplayHeaderLine> HeaderLines { get; set; }
        public List<TransactionForStacticDisplayFooterLine> FooterLines { get; set; }

    }

    public class TransactionForStaticDisplaySaleLine
    {
        public TransactionForStaticDisplaySaleLine()
        {
            Item = null;
            Currency = null;
            Quantity = 0.0m;
            RefundQuantity = 0.0m;
            Amount = 0.0m;
            DiscountAmount = 0.0m;
            LineNo = 0;
            // Item and Currency start as null, while ExtraInfoLines starts as an empty list that
            // is ready to fill.
            ExtraInfoLines = new List<TransactionForStaticDisplayExtraInfoLine>();
        }

        public RetailItem Item { get; set; }
        public Currency Currency { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// RefundQuantity is kept apart from Quantity, and no check ties the two together.
        /// </summary>
        public decimal RefundQuantity { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountAmount { get; set; }
        public int LineNo { get; set; }
        public List<TransactionForStaticDisplayExtraInfoLine> ExtraInfoLines { get; set; }
    }

    /// <summary>
    /// This class has no constructor, so Amount starts at zero and TenderTypeId and currency start
    /// as null.
    /// </summary>
    public class TransactionForStaticDisplayTenderLine
    {
        public decimal Amount { get; set; }
        public string TenderTypeId { get; set; }
        public Currency currency { get; set; }
    }

    public class TransactionForStaticDisplayExtraInfoLine
    {
        public string Description { get; set; }
    }

    public class TransactionForStaticDisplayTaxLine
    {
        public string TaxCode { get; set; }
        public string TaxDesription { get; set; }
        /// <summary>
        /// TaxAmount is stored as text, unlike the decimal amounts elsewhere, so it must be parsed
        /// before any arithmetic.
        /// </summary>
        public string TaxAmount { get; set; }
    }

    /// <summary>
    /// Each footer or header line holds a single description string, which starts as null.
    /// </summary>
    public class TransactionForStacticDisplayFooterLine
    {
        public string FooterDescription { get; set; }
    }

    public class TransactionForStacticDisplayHeaderLine
    {
        public string HeaderDescription { get; set; }
    }
}
