// Stand-in for the DordaVia back-office service client library: the POS proxy's item calls, answered in-process by the
// back office (DordaViaServicePCL.BackOffice): price checks, stock per store, cross-selling and item images.
// An item it does not have gives ItemNotFound.
using System;
using System.Collections.Generic;
using System.Linq;
using DordaVia.Contracts.Data;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL.BackOffice;

namespace DordaViaServicePCL
{
    public partial class POS
    {
        public ItemPriceCheckResponse ItemPriceCheck(ItemPriceCheckRequest request)
        {
            return BackOfficeStore.Read(data =>
            {
                var priceList = new PriceList(data);
                var store = priceList.Store(request.StoreId);
                var custDiscGroup = request.CustDiscGroup;
                var customer = data.Customers.FirstOrDefault(c => !c.Del && !string.IsNullOrEmpty(request.CustomerId) && c.AN == request.CustomerId);
                if (string.IsNullOrEmpty(custDiscGroup) && customer != null)
                    custDiscGroup = customer.TG;
                var response = new ItemPriceCheckResponse();
                foreach (var line in request.ItemPriceCheckLineRequests)
                {
                    string variantId = line.VariantId;
                    string uom = line.Uom;
                    var item = priceList.Resolve(line.BarcodeId, line.ItemId, ref variantId, ref uom);
                    response.ItemPriceCheckLineResponses.Add(new ItemPriceCheckLineResponse
                    {
                        ItemId = item.Id,
                        Price = priceList.UnitPrice(store.Id, item, variantId, uom, custDiscGroup),
                        CurrencyCode = store.cu
                    });
                }
                return response;
            });
        }

        /// <summary>
        /// The item's stock in the store (every store when none is given): on hand, less what posted sales took since.
        /// </summary>
        public List<DordaVia.Contracts.Data.POS.Inventory> ItemsInStockGet(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays)
        {
            return BackOfficeStore.Read(data =>
            {
                var priceList = new PriceList(data);
                string variant = variantId;
                string uom = null;
                var item = priceList.Resolve(null, itemId, ref variant, ref uom);
                var stock = data.Stock.Where(s => s.ItemId == item.Id
                    && (string.IsNullOrEmpty(storeId) || s.StoreId == storeId)
                    && (string.IsNullOrEmpty(variantId) || s.VariantId == variantId)).ToList();
                foreach (var row in stock)
                {
                    row.QtySoldNotPosted = data.Sales.Where(s => s.StoreId == row.StoreId).SelectMany(SaleViews.SoldLines)
                        .Where(l => l.ItemId == row.ItemId && (l.VariantId ?? "") == (row.VariantId ?? ""))
                        .Sum(l => (l.IsReturnLine ? -Math.Abs(l.Quantity) : l.Quantity) * priceList.UnitQuantity(item, l.Uom));
                    row.QtyActualInventory = row.QtyInventory - row.QtySoldNotPosted;
                }
                return stock;
            });
        }

        public List<string> ItemCrossSelling(string storeId, string itemId)
        {
            return BackOfficeStore.Read(data =>
            {
                string variantId = null;
                string uom = null;
                var item = new PriceList(data).Resolve(null, itemId, ref variantId, ref uom);
                List<string> items;
                return data.CrossSelling.TryGetValue(item.Id, out items) ? items : new List<string>();
            });
        }

        public ImageView ImageGetByItemId(string itemId, ImageSize imageSize)
        {
            return BackOfficeStore.Read(data =>
            {
                string image;
                if (!data.Items.Any(i => !i.Del && i.Id == itemId) || !data.ItemImages.TryGetValue(itemId, out image))
                    throw new DordaViaException(StatusCode.ItemNotFound, "No image for item " + itemId, null);
                return new ImageView { Id = itemId, Image = image };
            });
        }
    }
}
