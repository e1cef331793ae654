// Stand-in for the DordaVia back-office service client library: the item contracts of DordaVia.Contracts.Data.POS
// (stock per store and price checks).
using System.Collections.Generic;

namespace DordaVia.Contracts.Data.POS
{
    public class Inventory
    {
        public string StoreId { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public string BaseUnitOfMeasure { get; set; }
        public decimal QtyInventory { get; set; }
        public decimal QtyActualInventory { get; set; }
        public decimal QtyExpectedStock { get; set; }
        public decimal QtySoldNotPosted { get; set; }
    }

    public class ItemPriceCheckRequest
    {
        public string Id { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public string CustomerId { get; set; }
        public string CustDiscGroup { get; set; }
        public string MemberCardNo { get; set; }
        public string MemberPriceGroupCode { get; set; }
        public string CurrencyCode { get; set; }
        public decimal CurrencyFactor { get; set; }
        public List<ItemPriceCheckLineRequest> ItemPriceCheckLineRequests { get; set; } = new List<ItemPriceCheckLineRequest>();
    }

    public class ItemPriceCheckLineRequest
    {
        public int LineNumber { get; set; }
        public LineType LineType { get; set; }
        public string ItemId { get; set; }
        public string BarcodeId { get; set; }
        public string VariantId { get; set; }
        public string Uom { get; set; }
        public decimal Quantity { get; set; }
        public string CurrencyCode { get; set; }
        public decimal CurrencyFactor { get; set; }
    }

    public class ItemPriceCheckResponse
    {
        public List<ItemPriceCheckLineResponse> ItemPriceCheckLineResponses { get; set; } = new List<ItemPriceCheckLineResponse>();
    }

    public class ItemPriceCheckLineResponse
    {
        public string ItemId { get; set; }
        public decimal Price { get; set; }
        public string CurrencyCode { get; set; }
    }
}
