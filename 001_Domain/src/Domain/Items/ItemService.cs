/*
 * Finds retail items and their details through an item repository, which is the only state and is
 * set once by the constructor. Plain lookups return the repository's answer directly, while
 * searches, images, stock, price checks, cross-sell ids and the PLU menu are handed to a TaskPool
 * with onSuccess and onError callbacks. The barcode lookup parses a scan against all barcode
 * masks, fills a BarcodeLookupResult from the matched segments, may derive the quantity from a
 * store price, and rejects blocked items. Its Task overload runs that same synchronous code on the
 * thread pool.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using MelriVik.Mobile.POS.Core.Domain.Barcodes;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public class ItemService : IItemService
    {
        private IItemRepository iItemRepository;

        public ItemService(IItemRepository iItemRepository)
        {
            this.iItemRepository = iItemRepository;
        }

        public RetailItem GetRetailItemById(string itemId, string uomId)
        {
            return iItemRepository.GetRetailItemById(itemId, uomId);
        }

        public RetailItem GetRetailItemByBarcode(string barcode, string uomId)
        {
            return iItemRepository.GetRetailItemByBarcode(barcode, uomId);
        }

        public List<Variant> GetVariantsByItemId(string itemId)
        {
            return iItemRepository.GetVariantsByItemId(itemId);
        }

        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            return iItemRepository.ItemUnitOfMeasuresGetByItemId(itemId);
        }

        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            return iItemRepository.UnitOfMeasureGetById(id);
        }

        /// <summary>
        /// Exceptions from the synchronous lookup, such as ItemNotFoundException or
        /// ItemBlockedException, are stored in the returned task and rethrown when it is awaited.
        /// </summary>
        public Task<BarcodeLookupResult> GetRetailItemByBarcodeAsync(IBarcodeMaskRepository barcodeMaskRepository, ILocalTransactionRepository transactionRepository, string storeId, string barcode)
        {
            return Task.Run(() => GetRetailItemByBarcode(barcodeMaskRepository, transactionRepository, storeId, barcode));
        }

        /// <summary>
        /// Looks up a scanned barcode. A barcode that matches none of the masks is looked up as it is (an unknown one gives
        /// an <see cref="UnknownItem"/>). One that matches a mask gives the item its item segment names (or
        /// <see cref="ItemNotFoundException"/>), the quantity of its quantity segment, and the price of its price segment;
        /// with a price and no quantity, the quantity is the price divided by the item's price in the store.
        /// A blocked item gives <see cref="ItemBlockedException"/>.
        /// </summary>
        public BarcodeLookupResult GetRetailItemByBarcode(IBarcodeMaskRepository barcodeMaskRepository, ILocalTransactionRepository transactionRepository, string storeId, string barcode)
        {
            // All masks are fetched on every scan; a null Mask in the parse result means that no
            // mask matched the barcode.
            var parseResult = BarcodeParser.Parse(barcodeMaskRepository.GetAll(), barcode);
            // Qty starts at 1, so a barcode without a quantity segment sells one unit; Price keeps
            // decimal's default of 0 unless a price segment sets it.
            var result = new BarcodeLookupResult { Qty = 1M };

            if (parseResult.Mask == null)
            {
                // With no matching mask, the whole barcode goes to the repository rather than one
                // segment of it, and no unit of measure is given.
                result.RetailItem = iItemRepository.GetRetailItemByBarcode(barcode);
            }
            else
            {
                // If the mask has no item segment, itemId stays null and null is passed to
                // GetRetailItemById.
                string itemId = null;
                bool hasQty = false;
                bool hasPrice = false;

                // Segments with any other character are ignored; if a mask repeats a character,
                // the later segment overwrites the earlier value.
                foreach (var segmentValue in parseResult.BarcodeSegmentsValues)
                {
                    switch (segmentValue.Segment.Char)
                    {
                        case BarcodeMask.Segment.ItemChar:
                            itemId = segmentValue.Value;
                            break;
                        case BarcodeMask.Segment.QuantityChar:
                            result.Qty = SegmentNumber(segmentValue);
                            hasQty = true;
                            break;
                        case BarcodeMask.Segment.PriceChar:
                            result.Price = SegmentNumber(segmentValue);
                            hasPrice = true;
                            break;
                    }
                }

                // Turning an UnknownItem into an exception means that a masked barcode never
                // yields an unknown item, unlike the unmasked path.
                result.RetailItem = iItemRepository.GetRetailItemById(itemId);
                if (result.RetailItem is UnknownItem)
                {
                    throw new ItemNotFoundException(itemId);
                }

                // The quantity is derived only when there is a price and no quantity: a price of
                // 12.50 with a store price of 5.00 gives Qty 2.500, and with 3.00 gives 4.1666…,
                // rounded to 4.167.
                if (hasPrice && !hasQty)
                {
                    // The store price is requested by item id and by the item's unit of measure
                    // id, or by an empty string when the item has none; the remaining arguments
                    // are empty strings.
                    var unitPrice = transactionRepository.GetItemPrice(storeId, result.RetailItem.Id, string.Empty,
                        result.RetailItem.UnitOfMeasure != null ? result.RetailItem.UnitOfMeasure.Id : string.Empty, string.Empty, string.Empty);
                    // A zero store price would divide by zero, so Qty then stays 1 while Price
                    // keeps the scanned amount.
                    if (unitPrice != 0M)
                    {
                        // Math.Round on decimals rounds a midpoint to the even digit, so 0.0025
                        // becomes 0.002.
                        result.Qty = Math.Round(result.Price / unitPrice, 3);
                    }
                }
            }

            // This check follows both paths, so a blocked item is refused whether it was found by
            // the whole barcode or by a mask's item segment.
            if (result.RetailItem.Blocked)
            {
                throw new ItemBlockedException(result.RetailItem.Id);
            }

            return result;
        }

        /// <summary>
        /// Reads the segment's digits as a number and moves the decimal point left by the segment's
        /// Decimals: "01250" with 2 decimals gives 1250, then 12.50. Text that is not a number
        /// makes decimal.Parse throw, and Decimals of 0 or less leaves the number as parsed.
        /// </summary>
        private static decimal SegmentNumber(BarcodeParseResult.BarcodeSegmentValue segmentValue)
        {
            var number = decimal.Parse(segmentValue.Value, CultureInfo.InvariantCulture);
            for (int i = 0; i < segmentValue.Segment.Decimals; i++)
            {
                number /= 10M;
            }
            return number;
        }

        /// <summary>
        /// Like the callback methods below, this one hands a single repository call to
        /// TaskPool.RunInSeparateThread along with onSuccess for the result and onError for a
        /// failure; nothing is returned to the caller.
        /// </summary>
        public void RetailItemSearchAsync(string searchString, TaskPool taskPool, Action<List<RetailItem>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iItemRepository.GetRetailItemsByItemSearch(searchString), onSuccess, onError);
        }

        public void ImageGetByRetailItemIdAsync(string itemId, ImageSize imageSize, TaskPool taskPool, Action<ItemImage> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iItemRepository.ImageGetByRetailItemId(itemId, imageSize), onSuccess, onError);
        }

        public void RetailItemsInStockGetAsync(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays, TaskPool taskPool, Action<List<Inventory>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iItemRepository.RetailItemsInStockGet(storeId, terminalId, itemId, variantId, arrivingInStockInDays), onSuccess, onError);
        }

        /// <summary>
        /// Both price checks pass the item as given; this one prices it for a terminal, and the
        /// next one prices it within a transaction.
        /// </summary>
        public void RetailItemPriceCheckAsync(RetailItem item, Terminal terminal, TaskPool taskPool, Action<decimal> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iItemRepository.RetailItemPriceCheck(item, terminal), onSuccess, onError);
        }

        public void RetailItemPriceCheckInTransactionAsync(RetailItem item, RetailTransaction transaction, TaskPool taskPool, Action<decimal> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iItemRepository.RetailItemPriceCheckInTransaction(item, transaction), onSuccess, onError);
        }

        public void GetCrossSellItemIdsAsync(string storeId, string itemId, TaskPool taskPool, Action<List<string>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iItemRepository.GetCrossSellRetailItemIds(storeId, itemId), onSuccess, onError);
        }

        public void GetPLUMenuRetailItemsAsync(TaskPool taskPool, Action<List<PLUMenuRetailItem>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iItemRepository.GetPLUMenuRetailItems(), onSuccess, onError);
        }
    }
}
