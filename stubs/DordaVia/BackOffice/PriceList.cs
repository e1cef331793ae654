// Stand-in for the DordaVia back office: finds what a sale or price check line names (by barcode or item id), its unit
// price from the price list and its tax rate from the tax setup.
using System;
using System.Linq;
using DordaVia.Contracts.Data;
using DordaVia.Contracts.Data.POS;

namespace DordaViaServicePCL.BackOffice
{
    internal class PriceList
    {
        private readonly BackOfficeData data;

        public PriceList(BackOfficeData data)
        {
            this.data = data;
        }

        public Store Store(string storeId)
        {
            var store = data.Stores.FirstOrDefault(s => !s.Del && s.Id == storeId);
            if (store == null)
                throw new DordaViaException(StatusCode.UnknownError, "Store " + storeId + " not found", null);
            return store;
        }

        /// <summary>
        /// The item a line names; a barcode also gives the variant and unit of measure when the line has none.
        /// </summary>
        public Item Resolve(string barcodeId, string itemId, ref string variantId, ref string uom)
        {
            if (!string.IsNullOrEmpty(barcodeId))
            {
                var barcode = data.Barcodes.FirstOrDefault(b => !b.Del && b.Id == barcodeId);
                if (barcode != null)
                {
                    itemId = barcode.It;
                    if (string.IsNullOrEmpty(variantId))
                        variantId = barcode.Var;
                    if (string.IsNullOrEmpty(uom))
                        uom = barcode.Uom;
                }
            }
            var item = data.Items.FirstOrDefault(i => !i.Del && i.Id == itemId);
            if (item == null)
                throw new DordaViaException(StatusCode.ItemNotFound, "Item " + (itemId ?? barcodeId) + " not found", null);
            if (string.IsNullOrEmpty(uom))
                uom = item.Uom;
            return item;
        }

        /// <summary>
        /// The price list's unit price with tax: the most specific row for the store, variant, unit of measure and customer
        /// discount group; a price in the base unit (or the item's own unit price) is scaled to another unit by its quantity.
        /// </summary>
        public decimal UnitPrice(string storeId, Item item, string variantId, string uom, string custDiscGroup)
        {
            var rows = data.Prices.Where(p => !p.Del && p.It == item.Id
                && (string.IsNullOrEmpty(p.SI) || p.SI == storeId)
                && (string.IsNullOrEmpty(p.Vid) || p.Vid == variantId)
                && (string.IsNullOrEmpty(p.CDG) || p.CDG == custDiscGroup)
                && (string.IsNullOrEmpty(p.UOMId) || p.UOMId == uom || p.UOMId == item.Uom));
            var best = rows.OrderByDescending(p => p.UOMId == uom)
                .ThenByDescending(p => !string.IsNullOrEmpty(p.Vid))
                .ThenByDescending(p => !string.IsNullOrEmpty(p.CDG))
                .ThenByDescending(p => !string.IsNullOrEmpty(p.SI))
                .FirstOrDefault();
            if (best != null && best.UOMId == uom)
                return best.UP;
            return (best != null ? best.UP : item.UP) * UnitQuantity(item, uom);
        }

        public decimal UnitQuantity(Item item, string uom)
        {
            if (string.IsNullOrEmpty(uom) || uom == item.Uom)
                return 1m;
            var unit = data.ItemUOMs.FirstOrDefault(u => !u.Del && u.It == item.Id && u.Cd == uom);
            return unit != null ? unit.Qty : 1m;
        }

        public decimal TaxPercent(string businessTaxGroup, string productTaxGroup)
        {
            var setup = data.TaxSetups.FirstOrDefault(t => !t.Del && t.BTG == businessTaxGroup && t.PTG == productTaxGroup);
            return setup != null ? setup.TP : 0m;
        }

        /// <summary>
        /// The periodic discount in force today for the line with the lowest priority number, or null.
        /// </summary>
        public Discount PeriodicDiscount(string storeId, Item item, string variantId, string uom, string custDiscGroup, decimal quantity)
        {
            var today = DateTime.Today;
            return data.Discounts.Where(d => !d.Del && d.It == item.Id
                    && (string.IsNullOrEmpty(d.STI) || d.STI == storeId)
                    && (string.IsNullOrEmpty(d.Vi) || d.Vi == variantId)
                    && (string.IsNullOrEmpty(d.UoI) || d.UoI == uom)
                    && (string.IsNullOrEmpty(d.CDG) || d.CDG == custDiscGroup)
                    && d.FD <= today && (d.TD == DateTime.MinValue || d.TD >= today)
                    && Math.Abs(quantity) >= d.MQ)
                .OrderBy(d => d.PN)
                .FirstOrDefault();
        }
    }
}
