/*
 * Converts item-service contract objects into POS domain inventory records and item prices.
 * ItemRepository creates one per call and passes it a contract Inventory or an
 * ItemPriceCheckResponse; the instance holds no state.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Inventory = MelriVik.Mobile.POS.Core.Domain.Items.Inventory;
using Money = MelriVik.Mobile.POS.Core.Domain.Items.Money;
using RetailItem = MelriVik.Mobile.POS.Core.Domain.Items.RetailItem;

namespace Infrastructure.Data.WS.Items
{
    class ItemFactory
    {
        /// <summary>
        /// Copies the eight contract fields one for one into a new domain Inventory, with no
        /// conversion or defaulting.
        /// </summary>
        public Inventory BuildEntity(DordaVia.Contracts.Data.POS.Inventory inventory)
        {
            return new Inventory()
            {
                BaseUnitOfMeasure = inventory.BaseUnitOfMeasure,
                ItemId = inventory.ItemId, 
                QtyActualInventory = inventory.QtyActualInventory,
                QtyExpectedStock = inventory.QtyExpectedStock,
                QtyInventory = inventory.QtyInventory,
                QtySoldNotPosted = inventory.QtySoldNotPosted,
                StoreId = inventory.StoreId,
                VariantId = inventory.VariantId
            };
        }

        public decimal BuildPrice(ItemPriceCheckResponse response)
        {
            // Reads only the first response line, which matches the single-line requests sent by
            // the one-item price checks.
            return response.ItemPriceCheckLineResponses[0].Price;
        }

        public List<RetailItem> BuildPrice(List<RetailItem> items, ItemPriceCheckResponse response)
        {
            foreach (ItemPriceCheckLineResponse lineResponse in response.ItemPriceCheckLineResponses)
            {
                // List.Find takes the first match, so if two items share Id "A", only the first is
                // priced; response lines matching no item are skipped.
                var item = items.Find(s => s.Id == lineResponse.ItemId);
                if (item != null)
                {
                    item.Price = new Money(lineResponse.Price, lineResponse.CurrencyCode);
                }
            }
            // Returns the list that was passed in, updated in place.
            return items;
        }
    }
}
