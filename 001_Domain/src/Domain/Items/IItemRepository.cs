/*
 * The contract for item data: items by id, barcode or search, units of measure, variants, menu
 * items, cross-sell ids, images, stock and price checks.
 */
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public interface IItemRepository
    {
        /// <summary>
        /// The item lookups take a unit of measure id as an optional argument.
        /// </summary>
        RetailItem GetRetailItemById(string itemId, string uomId = "");
        RetailItem GetRetailItemByBarcode(string barcode, string uomId = "");
        List<RetailItem> GetRetailItems(bool loadDetails);
        List<RetailItem> GetRetailItemsByItemSearch(string searchString);
        UnitOfMeasure UnitOfMeasureGetById(string id);
        List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId);
        List<Variant> GetVariantsByItemId(string itemId);
        List<PLUMenuRetailItem> GetPLUMenuRetailItems();
        List<string> GetCrossSellRetailItemIds(string storeId, string itemId);
        ItemImage ImageGetByRetailItemId(string itemId, ImageSize imageSize);
        /// <summary>
        /// arrivingInStockInDays passes the caller's window for expected stock.
        /// </summary>
        List<Inventory> RetailItemsInStockGet(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays);
        /// <summary>
        /// The price checks come in pairs: against a terminal or against a transaction, for one
        /// item returning a decimal price, or for a list returning items.
        /// </summary>
        decimal RetailItemPriceCheck(RetailItem item, Terminal terminal);
        decimal RetailItemPriceCheckInTransaction(RetailItem item, RetailTransaction transaction);
        List<RetailItem> RetailItemPriceCheck(List<RetailItem> items, Terminal terminal);
        List<RetailItem> RetailItemPriceCheckInTransaction(List<RetailItem> items, RetailTransaction transaction);
    }
}
