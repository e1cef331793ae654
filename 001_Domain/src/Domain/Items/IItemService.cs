/*
 * The contract for item lookups that the app calls. It offers blocking lookups, a Task-based
 * barcode lookup, and callback forms that run through a TaskPool and report to onSuccess or
 * onError.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelriVik.Mobile.POS.Core.Domain.Barcodes;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public interface IItemService
    {
        RetailItem GetRetailItemById(string itemId, string uomId);
        RetailItem GetRetailItemByBarcode(string barcode, string uomId);
        List<Variant> GetVariantsByItemId(string itemId);
        List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId);
        UnitOfMeasure UnitOfMeasureGetById(string id);

        /// <summary>
        /// Unlike the other async members this returns a Task, and it takes the barcode mask
        /// repository and local transaction repository as arguments instead of holding them.
        /// </summary>
        Task<BarcodeLookupResult> GetRetailItemByBarcodeAsync(IBarcodeMaskRepository barcodeMaskRepository, ILocalTransactionRepository transactionRepository, string storeId, string barcode);
        /// <summary>
        /// The callback forms return nothing; the result reaches onSuccess and any exception
        /// reaches onError.
        /// </summary>
        void RetailItemSearchAsync(string searchString, TaskPool taskPool, Action<List<RetailItem>> onSuccess, Action<Exception> onError);
        void ImageGetByRetailItemIdAsync(string itemId, ImageSize imageSize, TaskPool taskPool, Action<ItemImage> onSuccess, Action<Exception> onError);
        void RetailItemsInStockGetAsync(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays, TaskPool taskPool, Action<List<Inventory>> onSuccess, Action<Exception> onError);
        /// <summary>
        /// The price checks here cover a single item only, against a terminal or a transaction, and
        /// return a decimal.
        /// </summary>
        void RetailItemPriceCheckAsync(RetailItem item, Terminal terminal, TaskPool taskPool, Action<decimal> onSuccess, Action<Exception> onError);
        void RetailItemPriceCheckInTransactionAsync(RetailItem item, RetailTransaction transaction, TaskPool taskPool, Action<decimal> onSuccess, Action<Exception> onError);
        void GetCrossSellItemIdsAsync(string storeId, string itemId, TaskPool taskPool, Action<List<string>> onSuccess, Action<Exception> onError);
        void GetPLUMenuRetailItemsAsync(TaskPool taskPool, Action<List<PLUMenuRetailItem>> onSuccess, Action<Exception> onError);
    }
}
