/*
 * Gives screens item lookups, barcode-driven sale entry, images, stock, prices and cross-sell
 * items through two ItemService instances, one over the SQLite repository and one over the WS
 * repository. Search, barcode, variant, unit-of-measure and PLU-menu queries use the local one,
 * while images, stock, price checks and cross-sell ids use the remote one. Callback methods run on
 * AppData task pools. Synchronous methods catch failures, pass them to HandleUIException or a
 * dialog, and return a fallback (null, false, an empty list or an UnknownItem), so callers must
 * check for these rather than expect exceptions.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Infrastructure.Data.WS;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Barcodes;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using Presentation.Utils;
using Task = System.Threading.Tasks.Task;

namespace Presentation.Models
{
    public class RetailItemModel : BaseModel
    {
        public RetailItemModel(Context context) : base(context)
        {
            // Both services share the ItemService class and differ only in repository: SQLite data
            // here, WS data on the next line.
            localItemService = new ItemService(new ItemRepository());
            remoteItemService = new ItemService(new Infrastructure.Data.WS.Items.ItemRepository());
            barcodeMaskRepository = new BarcodeMaskRepository();
            transactionRepository = new TransactionRepository();
        }

        IItemService localItemService;
        IItemService remoteItemService;
        IBarcodeMaskRepository barcodeMaskRepository;
        ILocalTransactionRepository transactionRepository;

        /// <summary>
        /// The busy indicator is switched on before the search and off again in both the success
        /// and the error callback; onSuccess receives the list before the indicator is hidden.
        /// </summary>
        public void RetailItemSearch(string criteria, Action<List<RetailItem>> onSuccess)
        {
            ShowIndicator(true);
            localItemService.RetailItemSearchAsync(criteria, AppData.TaskPool, list =>
            {
                onSuccess(list);
                ShowIndicator(false);
            }, exception => { ShowIndicator(false); HandleUIException(exception); });
        }

        /// <summary>
        /// Looks the code up in the local data for the current terminal's store, using the barcode
        /// masks and the transaction repository. It returns null when the lookup throws, and may
        /// return a result whose item is an UnknownItem. Both of those cases already show feedback
        /// to the user, so callers only need to check the result.
        /// </summary>
        public async System.Threading.Tasks.Task<BarcodeLookupResult> GetRetailItemByBarcode(string code)
        {
            BarcodeLookupResult result = null;
            try
            {
                result = await localItemService.GetRetailItemByBarcodeAsync(barcodeMaskRepository, transactionRepository,
                    AppData.TerminalGetCurrent(Context).Store.Id, code);
                // A null result and an UnknownItem both get the same "barcode does not exist"
                // toast, with the scanned code formatted into the message.
                if (result == null || result.RetailItem is UnknownItem)
                {
                    ShowToast(string.Format(Context.Resources.GetString(Resource.String.ItemBarcodeNotExists), code));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are unwrapped with GetInnerException so a wrapped not-found or
                // blocked error still gets its own dialog; anything else goes to
                // HandleUIException.
                if (GetInnerException(ex) is ItemNotFoundException)
                {
                    ShowDialog(Resource.String.ItemNotOnFile);
                }
                else if (GetInnerException(ex) is ItemBlockedException)
                {
                    //Item blocked
                    ShowDialog(Resource.String.ItemBlocked);
                }
                else
                {
                    HandleUIException(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Depends on GetRetailItemByBarcode for all user feedback on a failed lookup, so a null or
        /// unknown result simply does nothing here.
        /// </summary>
        public async Task AddItemToTransactionByItemBarcode(string code, int qty = 1)
        {
            var result = await GetRetailItemByBarcode(code);
            if (result != null && !(result.RetailItem is UnknownItem))
            {
                // Only POS terminals add the item; other terminal types get the same "barcode does
                // not exist" toast even though the item was found.
                if (AppData.TerminalGetCurrent(Context).TerminalType == TerminalType.POS)
                {
                    var model = new TransactionModel(Context);
                    model.AddItemToRetailTransaction(result.RetailItem, result.RetailItem.SelectedVariant, result.Qty, 0);
                    // Reads the line numbered NumberOfSaleLines, i.e. the last sale line, taken to
                    // be the one just added.
                    var line = AppData.Transaction.GetSaleLine(AppData.Transaction.NumberOfSaleLines);
                    // The barcode's price wins only when it is non-zero and the item itself is
                    // priced at zero. For example, a lookup Price of 4.99 on a 0.00 line overrides
                    // it to 4.99, while a 2.00 line stays at 2.00.
                    if (result.Price != 0m && line.UnitPriceWithTax.Value == 0m)
                        model.OverrideSaleLinePrice(line, result.Price);
                }
                else
                {
                    ShowToast(string.Format(Context.Resources.GetString(Resource.String.ItemBarcodeNotExists), code));
                }
            }
        }

        /// <summary>
        /// onSuccess's bool is true when the image was fetched remotely and false when it came from
        /// the cache. An empty image string or a remote exception calls onError without
        /// HandleUIException.
        /// </summary>
        public void ImageGetByRetailItemId(string itemId, ImageSize imageSize, Action<ItemImage, bool> onSuccess, Action onError)
        {
            // A zero height or width is replaced by int.MaxValue before the cache lookup and the
            // request, so zero means "no limit" consistently for both.
            if (imageSize.Height == 0)
            {
                imageSize.Height = int.MaxValue;
            }
            if (imageSize.Width == 0)
            {
                imageSize.Width = int.MaxValue;
            }

            var imageCache = AppData.ImageCache;
            var cachedImage = imageCache.GetItemFromCache(itemId, imageSize);

            if (cachedImage == null)
            {
                remoteItemService.ImageGetByRetailItemIdAsync(itemId, imageSize, AppData.ImageTaskPool, itemImage =>
                {
                    if(string.IsNullOrEmpty(itemImage.Image))
                    {
                        onError();
                        return;
                    }
                    // Stamps the normalised requested size onto the image, the same size used for
                    // the cache lookup, before caching it.
                    itemImage.ImgSize = imageSize;
                    imageCache.AddImageToCache(itemImage);
                    onSuccess(itemImage, true);
                }, exception =>
                {
                    onError();
                });
            }
            else
            {
                onSuccess(cachedImage, false);
            }
        }

        /// <summary>
        /// On any exception it shows a dialog or passes the error to HandleUIException, forwarding
        /// onError to either, and returns UnknownItem carrying the requested id instead of null.
        /// </summary>
        public RetailItem GetRetailItemById(string itemId, Action onError = null)
        {
            try
            {
                return localItemService.GetRetailItemById(itemId, "");
            }
            catch (Exception e)
            {
                if (GetInnerException(e) is ItemNotFoundException)
                {
                    ShowDialog(Resource.String.ItemNotOnFile, onError);
                }
                else if (GetInnerException(e) is ItemBlockedException)
                {
                    //Item blocked
                    ShowDialog(Resource.String.ItemBlocked, onError);
                }
                else
                {
                    HandleUIException(e, true, null, onError);
                }
            }
            return new UnknownItem(itemId);
        }

        /// <summary>
        /// Queries stock remotely for the current terminal's store and terminal ids; failures go to
        /// HandleUIException and onSuccess is not called.
        /// </summary>
        public void RetailItemsInStockGet(string itemId, string variantId, Action<List<Inventory>> onSuccess)
        {
            remoteItemService.RetailItemsInStockGetAsync(AppData.TerminalGetCurrent(Context).Store.Id,
                AppData.TerminalGetCurrent(Context).Id, itemId, variantId, 0, AppData.TaskPool,
                list => { onSuccess(list); }, exception => { HandleUIException(exception); });
        }

        public void ItemPriceCheck(RetailItem retailItem, Action<decimal> onSuccess)
        {
            // With no transaction or an empty one, the plain price check uses the terminal;
            // otherwise the whole current transaction is sent so the price reflects it.
            if (AppData.Transaction == null || AppData.Transaction.IsEmpty())
            {
                remoteItemService.RetailItemPriceCheckAsync(retailItem,
                    AppData.TerminalGetCurrent(Context),
                    AppData.TaskPool, onSuccess,
                    (exception) =>
                    {
                        HandleUIException(exception);
                    });
            }
            else
            {
                remoteItemService.RetailItemPriceCheckInTransactionAsync(retailItem,
                    AppData.Transaction,
                    AppData.TaskPool,
                    onSuccess,
                    (exception) =>
                    {
                        HandleUIException(exception);
                    });
            }
        }

        /// <summary>
        /// Gets cross-sell ids remotely, then resolves each one against the local SQLite data. Ids
        /// that resolve to UnknownItem are dropped and the remaining items keep the id order. An
        /// empty id list yields an empty list.
        /// </summary>
        public void GetCrossSellItems(string storeId, string retailItemId, Action<List<RetailItem>> onSuccess)
        {
            remoteItemService.GetCrossSellItemIdsAsync(storeId, retailItemId, AppData.TaskPool, list =>
            {
                var returnList = new List<RetailItem>();
                var itemService = new ItemService(new ItemRepository());
                foreach (var itemId in list)
                {
                    var item = itemService.GetRetailItemById(itemId, "");
                    if (!(item is UnknownItem))
                    {
                        returnList.Add(item);
                    }
                }
                onSuccess(returnList);
            }, exception =>
            {
                HandleUIException(exception);
            });
        }

        /// <summary>
        /// Returns an empty list after HandleUIException when the local lookup throws.
        /// </summary>
        public List<Variant> GetVariantsByItemId(string itemId)
        {
            try
            {
                return localItemService.GetVariantsByItemId(itemId);
            }
            catch (Exception e)
            {
                HandleUIException(e);
            }

            return new List<Variant>();
        }

        /// <summary>
        /// True only when the local lookup returns a non-null list with at least one variant; null,
        /// empty or a failed lookup give false.
        /// </summary>
        public bool RetailItemHasVariant(string itemId)
        {
            try
            {
                var vars = localItemService.GetVariantsByItemId(itemId);
                return vars != null && vars.Count > 0;
            }
            catch (Exception e)
            {
                HandleUIException(e);
            }

            return false;
        }

        /// <summary>
        /// Returns null when the lookup throws, after HandleUIException.
        /// </summary>
        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            UnitOfMeasure returnVal = null;
            try
            {
                returnVal = localItemService.UnitOfMeasureGetById(id);
            }
            catch (Exception e)
            {
                HandleUIException(e);
            }
            return returnVal;
        }

        /// <summary>
        /// Returns an empty list after HandleUIException when the local lookup throws.
        /// </summary>
        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            try
            {
                return localItemService.ItemUnitOfMeasuresGetByItemId(itemId);
            }
            catch (Exception e)
            {
                HandleUIException(e);
            }

            return new List<ItemUnitOfMeasure>();
        }

        /// <summary>
        /// Unlike most methods here, failures are handed to the caller's onError rather than
        /// HandleUIException, and no indicator is shown.
        /// </summary>
        public void GetPluMenuRetailItems(Action<List<PLUMenuRetailItem>> onSuccess, Action<Exception> onError)
        {
            localItemService.GetPLUMenuRetailItemsAsync(AppData.TaskPool, list =>
            {
                onSuccess(list);
            }, exception =>
            {
                onError(exception);
            });
        }
    }
}
