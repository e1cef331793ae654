// Stand-in for the DordaVia back-office service client library: the transaction contracts of DordaVia.Contracts.Data.POS
// (sales sent for calculation and posting, suspended and stored sales, journal look-ups, offline sales replicated up).
using System;
using System.Collections.Generic;

namespace DordaVia.Contracts.Data.POS
{
    public enum LineType
    {
        Item = 0,
        Payment = 1,
        IncomeExpense = 4,
        Coupon = 6
    }

    public enum EntryStatus
    {
        Valid = 0,
        Voided = 1
    }

    public enum DiscountType
    {
        PeriodicDiscount = 0,
        Disc = 1,
        TotalDiscount = 2,
        LineDiscount = 3,
        MemberLineDiscount = 4,
        GroupDiscount = 5,
        PriceGroup = 6,
        ManualDiscount = 7
    }

    public enum PeriodicDiscType
    {
        None = 0
    }

    public enum MobileTranType
    {
        Retail = 0,
        Hospitality = 1
    }

    public class TransactionPOS
    {
        public string Id { get; set; }
        public string TransactionNumber { get; set; }
        public string ReceiptNumber { get; set; }
        public EntryStatus EntryStatus { get; set; }
        public string CustomerId { get; set; }
        public string CustDiscGroup { get; set; }
        public string CurrencyCode { get; set; }
        public decimal CurrencyFactor { get; set; }
        public string BusinessTAXCode { get; set; }
        public decimal ManualTotalDiscAmount { get; set; }
        public decimal ManualTotalDiscPercent { get; set; }
        public string CardNumber { get; set; }
        public string MemberPriceGroupCode { get; set; }
        public string PriceGroupCode { get; set; }
        public string StaffId { get; set; }
        public string StaffIdLoggedIn { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public DateTime TransactionDate { get; set; }
        public List<TransactionPOSLine> TransactionLines { get; set; } = new List<TransactionPOSLine>();
        public List<TenderLine> TenderLines { get; set; } = new List<TenderLine>();
        public string TableId { get; set; }
        public int NumberOfCovers { get; set; }
        public string DiningTableDescription { get; set; }
        public int MaxSeatingCapacity { get; set; }
        public string HospType { get; set; }
        public MobileTranType MobileTranType { get; set; }
        public List<string> MenuTypes { get; set; } = new List<string>();
        public bool Unlock { get; set; }
        public string RefundedFromStoreNo { get; set; }
        public string RefundedFromTerminalNo { get; set; }
        public string RefundedFromTransNo { get; set; }
        public string RefundedReceiptNo { get; set; }
        public string WarningMessageRO { get; set; }
        public decimal GrossAmountRO { get; set; }
        public decimal NetAmountRO { get; set; }
        public decimal LineDiscountRO { get; set; }
        public decimal IncomeExpAmount { get; set; }
    }

    public class TransactionPOSLine
    {
        public int LineNumber { get; set; }
        public LineType LineType { get; set; }
        public EntryStatus EntryStatus { get; set; }
        public int OrigTransLineNo { get; set; }
        public string ItemId { get; set; }
        public string BarcodeId { get; set; }
        public string VariantId { get; set; }
        public string Uom { get; set; }
        public string CurrencyCode { get; set; }
        public decimal CurrencyFactor { get; set; }
        public decimal Quantity { get; set; }
        public bool IsReturnLine { get; set; }
        public decimal Price { get; set; }
        public decimal NetPrice { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TAXAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal ManualPrice { get; set; }
        public decimal ManualDiscountAmount { get; set; }
        public decimal ManualDiscountPercent { get; set; }
        public string TAXBusinessCode { get; set; }
        public string TAXProductCode { get; set; }
        public string CardOrCustNo { get; set; }
        public List<TransactionPOSLineDisc> TransactionLineDiscounts { get; set; } = new List<TransactionPOSLineDisc>();
        public string CoverId { get; set; }
        public string ExternalIdRO { get; set; }
        public string ExternalLineNoRO { get; set; }
        public string KitchenRoutingRO { get; set; }
        public string LineKitchenStatusRO { get; set; }
        public string LineKitchenStatusCodeRO { get; set; }
        public string ItemDescriptionRO { get; set; }
        public string StaffId { get; set; }
        public string MenuTypeId { get; set; }
        public string MenuTypeCode { get; set; }
        public bool IsADeal { get; set; }
        public List<DealLine> DealLines { get; set; } = new List<DealLine>();
        public List<ModifierLine> ModifierLines { get; set; } = new List<ModifierLine>();
        public List<TextModifierLine> TextModifierLines { get; set; } = new List<TextModifierLine>();
        public string CouponId { get; set; }
        public string EFTTransactionNo { get; set; }
    }

    public class TransactionPOSLineDisc
    {
        public int LineNumber { get; set; }
        public string No { get; set; }
        public DiscountType DiscountType { get; set; }
        public PeriodicDiscType PeriodicDiscType { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountAmount { get; set; }
        public string Description { get; set; }
    }

    public class ModifierLine
    {
        public EntryStatus EntryStatus { get; set; }
        public string ItemId { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal NetPrice { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TAXAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal ManualDiscountAmount { get; set; }
        public bool PriceReductionOnExclusion { get; set; }
        public string ModifierGroupCode { get; set; }
        public string ModifierSubCode { get; set; }
        public string DealId { get; set; }
        public string DealLineCode { get; set; }
        public string DealModifierLineCode { get; set; }
        public string ExternalIdRO { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }
    }

    public class TextModifierLine
    {
        public bool IsFreeText { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public string ModifierGroupCode { get; set; }
        public string ModifierSubCode { get; set; }
        public string ExternalIdRO { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }
    }

    public class DealLine
    {
        public string DealId { get; set; }
        public string DealLineId { get; set; }
        public List<DealLineItem> DealLineItems { get; set; } = new List<DealLineItem>();
        public List<ModifierLine> ModifierLines { get; set; } = new List<ModifierLine>();
    }

    public class DealLineItem
    {
        public string Id { get; set; }
        public string DealModLine { get; set; }
        public string Description { get; set; }
        public decimal PriceAdjustment { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal NetPrice { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TAXAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public string ExternalIdRO { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }
        public List<ModifierLine> ModifierLines { get; set; } = new List<ModifierLine>();
        public List<TextModifierLine> TextModifierLines { get; set; } = new List<TextModifierLine>();
    }

    public enum EFTAuthorizationStatus
    {
        Unknown = 0,
        Approved = 1,
        Declined = 2,
        Pending = 3,
        NotSent = 4,
        Error = 5
    }

    public enum EFTTransactionType
    {
        Sale = 0,
        Refund = 1,
        Void = 2
    }

    public enum EFTVerificationMethod
    {
        Unset = 0,
        Chip = 1,
        Contactless = 2,
        Manual = 3,
        MagStripe = 4,
        Online = 5,
        Unkown = 6
    }

    public class TenderLine
    {
        public string Id { get; set; }
        public string ExternalId { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public string TenderTypeId { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencyFactor { get; set; }
        public decimal Amount { get; set; }
        public EntryStatus EntryStatus { get; set; }
        public EFTAuthorizationStatus EFTAuthStatus { get; set; }
        public EFTTransactionType EFTTransType { get; set; }
        public EFTVerificationMethod EFTVerificationMethod { get; set; }
        public DateTime EFTDateTime { get; set; }
        public string EFTAuthCode { get; set; }
        public string EFTCardNumber { get; set; }
        public string EFTCardName { get; set; }
        public string EFTMessage { get; set; }
        public string EFTTransactionId { get; set; }
        public List<ReceiptInfo> ReceiptInfo { get; set; } = new List<ReceiptInfo>();
    }

    public class ReceiptInfo
    {
        public ReceiptInfo()
        {
        }

        public ReceiptInfo(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsLargeValue { get; set; }
    }

    public class SuspendedTransaction
    {
        public string Id { get; set; }
        public string SearchKey { get; set; }
        public string ReceiptNumber { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal VatAmount { get; set; }
        public string CurrencyCode { get; set; }
        public string CustomerId { get; set; }
        public string StoreId { get; set; }
        public string StoreName { get; set; }
        public string Terminal { get; set; }
        public string Staff { get; set; }
    }

    public class TransactionSplit
    {
        public string Id { get; set; }
        public string ReceiptNumber { get; set; }
        public string GuestId { get; set; }
        public string StoreNo { get; set; }
        public string TerminalNo { get; set; }
        public string StaffNo { get; set; }
        public List<TransactionSplitLine> TransactionSplitLines { get; set; } = new List<TransactionSplitLine>();
    }

    public class TransactionSplitLine
    {
        public int LineNumber { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string GuestId { get; set; }
    }

    /// <summary>
    /// A stored sale as shown on a receipt or in a contact's history.
    /// </summary>
    public class Transaction
    {
        public string Id { get; set; }
        public string ReceiptNumber { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal VatAmount { get; set; }
        public string CurrencyCode { get; set; }
        public string Staff { get; set; }
        public string Terminal { get; set; }
        public string StoreId { get; set; }
        public string StoreName { get; set; }
        public List<SaleLine> SaleLines { get; set; } = new List<SaleLine>();
        public List<TenderLine> TenderLines { get; set; } = new List<TenderLine>();
    }

    public class SaleLine
    {
        public int LineNo { get; set; }
        public string ItemId { get; set; }
        public string ItemDescription { get; set; }
        public string Variant { get; set; }
        public string VariantDescription { get; set; }
        public string Uom { get; set; }
        public string UomDescription { get; set; }
        public decimal Quantity { get; set; }
        public decimal RefundQuantity { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountAmount { get; set; }
        public string CurrencyCode { get; set; }
    }

    public class TransactionsGetLatestRequest
    {
        public enum TransactionType
        {
            Any = 0,
            MobilePosOnly = 1,
            ThinClientOnly = 2
        }

        public int NumberOfTransactionsToGet { get; set; }
        public string ReceiptNumber { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public TransactionType TransType { get; set; }
    }

    public class TransactionsGetLatestResponse
    {
        public IEnumerable<TransactionGetLatestResponseLine> LatestTransactions { get; set; } = new List<TransactionGetLatestResponseLine>();
    }

    public class TransactionGetLatestResponseLine
    {
        public string Id { get; set; }
        public string TransactionNo { get; set; }
        public string ReceiptNo { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string MemberCardNo { get; set; }
        public string CurrencyCode { get; set; }
        public string TransAmount { get; set; }
        public DateTime TransDate { get; set; }
    }

    public class TransactionGetInfoRequest
    {
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string TransactionId { get; set; }
    }

    public class TransactionGetInfoResponse
    {
        public string Id { get; set; }
        public string TransactionNo { get; set; }
        public string ReceiptNo { get; set; }
        public string StaffId { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public DateTime TransDate { get; set; }
        public List<TransactionGetInfoResponseLine> Lines { get; set; } = new List<TransactionGetInfoResponseLine>();
    }

    /// <summary>
    /// A line of a journal look-up; amounts and quantity are invariant-culture text.
    /// </summary>
    public class TransactionGetInfoResponseLine
    {
        public LineType LineType { get; set; }
        public string ItemId { get; set; }
        public string ItemDescription { get; set; }
        public string VariantId { get; set; }
        public string VariantDescription { get; set; }
        public string Uom { get; set; }
        public string UomDescription { get; set; }
        public string Quantity { get; set; }
        public string NetAmount { get; set; }
        public string TAXAmount { get; set; }
        public string DiscountAmount { get; set; }
        public string CurrencyCode { get; set; }
        public string TenderDescription { get; set; }
        public DateTime TransDate { get; set; }
        public string EFTAuthCode { get; set; }
        public string EFTCardName { get; set; }
        public string EFTCardNumber { get; set; }
        public string EFTMessage { get; set; }
        public string EFTTransactionId { get; set; }
        public EFTVerificationMethod EFTVerificationMethod { get; set; }
    }

    public class ReplicateTransaction
    {
        public string Id { get; set; }
        public int TNo { get; set; }
        public string SId { get; set; }
        public string TId { get; set; }
        public int TT { get; set; }
        public string StaId { get; set; }
        public string RNo { get; set; }
        public DateTime Da { get; set; }
        public string CC { get; set; }
        public double CF { get; set; }
        public string BTC { get; set; }
        public string PGC { get; set; }
        public string CId { get; set; }
        public string CDG { get; set; }
        public string MCN { get; set; }
        public string MPGC { get; set; }
        public decimal MTDP { get; set; }
        public decimal MTA { get; set; }
        public bool IC { get; set; }
        public List<ReplicateTransactionLine> TransactionLines { get; set; } = new List<ReplicateTransactionLine>();
        public List<ReplicateTransactionDiscountLine> TransactionDiscountLines { get; set; } = new List<ReplicateTransactionDiscountLine>();
    }

    public class ReplicateTransactionLine
    {
        /// <summary>
        /// The values LT takes for lines that are not item lines.
        /// </summary>
        public static class TypeLine
        {
            public const int IncomeExpenseAccount = 4;
            public const int PublishedOffer = 6;
        }

        public string Id { get; set; }
        public int LNo { get; set; }
        public int LT { get; set; }
        public string Num { get; set; }
        public string Bc { get; set; }
        public string CC { get; set; }
        public string UI { get; set; }
        public decimal NP { get; set; }
        public decimal Pr { get; set; }
        public decimal Qua { get; set; }
        public decimal DA { get; set; }
        public decimal DP { get; set; }
        public decimal NA { get; set; }
        public decimal TA { get; set; }
        public string TPC { get; set; }
        public string Ccn { get; set; }
        public decimal MDP { get; set; }
        public decimal MDA { get; set; }
        public string DIL { get; set; }
        public string TDIL { get; set; }
        public decimal MP { get; set; }
        public decimal CF { get; set; }
        public string VC { get; set; }
        public string TBC { get; set; }
        public int ES { get; set; }
        public bool IRL { get; set; }
        public string EFTNo { get; set; }
    }

    public class ReplicateTransactionDiscountLine
    {
        public string Id { get; set; }
        public int LNo { get; set; }
        public int No { get; set; }
        public int PD { get; set; }
        public string des { get; set; }
        public int dt { get; set; }
        public string PDG { get; set; }
        public decimal DP { get; set; }
        public decimal DA { get; set; }
    }
}
