/*
 * Implements IItemRepository by calling the POS web-service proxy for item images, stock levels,
 * prices and cross-sell ids, turning contract objects into domain objects through ItemFactory.
 * Each method that calls the service builds a fresh POS proxy and factory, and the repository
 * keeps no fields, so calls share no state. Price checks build an ItemPriceCheckRequest header
 * from the terminal, plus the customer and loyalty card in the transaction variants. They add one
 * line per item, send the request once and hand the response to ItemFactory. Service failures are
 * rethrown as UIException or NetworkCommunicationException with a message code chosen per method.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using DordaVia.Contracts.Data;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService;
using Inventory = MelriVik.Mobile.POS.Core.Domain.Items.Inventory;
using ImageSize = MelriVik.Mobile.POS.Core.Domain.Items.ImageSize;
using RetailItem = MelriVik.Mobile.POS.Core.Domain.Items.RetailItem;
using UnitOfMeasure = MelriVik.Mobile.POS.Core.Domain.Items.UnitOfMeasure;
using Variant = MelriVik.Mobile.POS.Core.Domain.Items.Variant;
using Terminal = MelriVik.Mobile.POS.Core.Domain.Terminals.Terminal;

namespace Infrastructure.Data.WS.Items
{
    public class ItemRepository : IItemRepository
    {
        public ItemRepository() {}

        public ItemRepository(string clientSecurityToken)
        {
        }

        #region IItemRepository Members

        /// <summary>
        /// Fetches one item image at the requested size and wraps its image data in an ItemImage
        /// keyed by the given itemId; every failure carries the SalesErrorItemNotFound code,
        /// whatever its cause.
        /// </summary>
        public ItemImage ImageGetByRetailItemId(string itemId, ImageSize imageSize)
        {
            try
            {
                // The domain ImageSize is rebuilt as the contract ImageSize from its Width and
                // Height, because the proxy takes the contract type.
                ImageView res = new POS().ImageGetByItemId(itemId, new DordaVia.Contracts.Data.ImageSize(imageSize.Width, imageSize.Height));
                return new ItemImage(itemId) { Image = res.Image };
            }
            catch (DordaViaException exc)
            {
                Exception exception;
                
                // Only a CommunicationError status becomes a NetworkCommunicationException;
                // ItemNotFound and every other status yield a UIException, so callers can tell
                // network trouble apart but not the other statuses. The caught exception is passed
                // to each new exception.
                switch (exc.StatusCode)
                {
                    case StatusCode.ItemNotFound:
                        exception = new UIException(UIErrorMsgCode.SalesErrorItemNotFound, exc);
                        break;
                    case StatusCode.CommunicationError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.SalesErrorItemNotFound, exc);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.SalesErrorItemNotFound, exc);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                // Handles any other exception raised inside the try. An exception thrown from the
                // DordaViaException handler above does not land here, because the catch clauses of
                // one try never handle each other's throws.
                throw new UIException(UIErrorMsgCode.SalesErrorItemNotFound, ex);
            }
        }

        #region Inventory

        /// <summary>
        /// Asks the service for stock of one item and variant in a store, passing
        /// arrivingInStockInDays through unchanged. Each returned record is mapped to a domain
        /// Inventory in the order received, and an empty service result gives an empty list.
        /// </summary>
        public List<Inventory> RetailItemsInStockGet(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays)
        {
            try
            {
                List<Inventory> invlist = new List<Inventory>();

                POS pos = new POS();
                ItemFactory fact = new ItemFactory();
                foreach (DordaVia.Contracts.Data.POS.Inventory inventory in pos.ItemsInStockGet(storeId, terminalId, itemId, variantId, arrivingInStockInDays))
                {
                    invlist.Add(fact.BuildEntity(inventory));
                }

                return invlist;
            }
            catch (DordaViaException exc)
            {
                Exception exception;

                // Same status-to-exception mapping as the image lookup, but every exception
                // carries InventoryError.
                switch (exc.StatusCode)
                {
                    case StatusCode.ItemNotFound:
                        exception = new UIException(UIErrorMsgCode.InventoryError, exc);
                        break;
                    case StatusCode.CommunicationError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.InventoryError, exc);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.InventoryError, exc);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.InventoryError, ex);
            }
        }
        #endregion

        #region ItemPriceCheck

        /// <summary>
        /// Prices a single item for the terminal's store, user and currency, with no customer or
        /// loyalty input, and returns the price of the first response line.
        /// </summary>
        public decimal RetailItemPriceCheck(RetailItem item, Terminal terminal)
        {
            try
            {
                POS proxy = new POS();
                ItemFactory fact = new ItemFactory();

                // CurrencyFactor 1 and the empty CustDiscGroup, CustomerId, Id, MemberCardNo and
                // MemberPriceGroupCode are fixed here; only the transaction variants fill
                // CustomerId and MemberCardNo.
                var req = new ItemPriceCheckRequest
                {
                    CurrencyCode = terminal.Store.Currency.Id,
                    CurrencyFactor = 1,
                    CustDiscGroup = String.Empty,
                    CustomerId = String.Empty,
                    Id = String.Empty,
                    MemberCardNo = String.Empty,
                    MemberPriceGroupCode = String.Empty,
                    StaffId = terminal.User.Id,
                    StoreId = terminal.Store.Id,
                    TerminalId = terminal.Id
                };

                // The line always asks for quantity 1 as line number 1, which is why BuildPrice
                // can read index 0 of the response lines.
                var lineRequest = new ItemPriceCheckLineRequest
                {
                    LineType = LineType.Item,
                    BarcodeId = string.Empty,
                    CurrencyCode = terminal.Store.Currency.Id,
                    CurrencyFactor = 1,
                    ItemId = item.Id,
                    LineNumber = 1,
                    Quantity = 1,
                    Uom = String.Empty,
                    VariantId = String.Empty
                };

                // Barcode, unit of measure and variant ids replace their empty defaults only when
                // the item carries them; a null object leaves the empty string in place.
                if (item.Barcode != null)
                    lineRequest.BarcodeId = item.Barcode.Id;

                if (item.UnitOfMeasure != null)
                    lineRequest.Uom = item.UnitOfMeasure.Id;

                if (item.SelectedVariant != null)
                    lineRequest.VariantId = item.SelectedVariant.Id;

                req.ItemPriceCheckLineRequests.Add(lineRequest);
                

                ItemPriceCheckResponse response = proxy.ItemPriceCheck(req);

                // If the response has no lines, the index lookup inside BuildPrice throws
                // ArgumentOutOfRangeException, which the general catch below turns into a
                // UIException with ItemNotFound.
                return fact.BuildPrice(response);

            }
            catch (DordaViaException exc)
            {
                Exception exception;
                
                // Same status mapping as above, with ItemNotFound as the message code.
                switch (exc.StatusCode)
                {
                    case StatusCode.ItemNotFound:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    case StatusCode.CommunicationError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ItemNotFound, ex);
            }

        }


        /// <summary>
        /// Same single-line price check as RetailItemPriceCheck, but terminal, store, user and
        /// currency come from transaction.Terminal. The transaction's customer and loyalty card are
        /// added to the header when present.
        /// </summary>
        public decimal RetailItemPriceCheckInTransaction(RetailItem item, RetailTransaction transaction)
        {
            try
            {
                POS proxy = new POS();
                ItemFactory fact = new ItemFactory();

                var req = new ItemPriceCheckRequest
                {
                    CurrencyCode = transaction.Terminal.Store.Currency.Id,
                    CurrencyFactor = 1,
                    CustDiscGroup = String.Empty,
                    CustomerId = String.Empty,
                    Id = String.Empty,
                    MemberCardNo = String.Empty,
                    MemberPriceGroupCode = String.Empty,
                    StaffId = transaction.Terminal.User.Id,
                    StoreId = transaction.Terminal.Store.Id,
                    TerminalId = transaction.Terminal.Id
                };

                var lineRequest = new ItemPriceCheckLineRequest
                                      {
                                          LineType = LineType.Item,
                                          BarcodeId = string.Empty,
                                          CurrencyCode = transaction.Terminal.Store.Currency.Id,
                                          CurrencyFactor = 1,
                                          ItemId = item.Id,
                                          LineNumber = 1,
                                          Quantity = 1,
                                          VariantId = String.Empty
                                      };

                // A null Customer or LoyaltyContact leaves CustomerId or MemberCardNo as the empty
                // string set in the header initializer.
                if (transaction.Customer != null)
                    req.CustomerId = transaction.Customer.Id;

                if (transaction.LoyaltyContact != null)
                    req.MemberCardNo = transaction.LoyaltyContact.CardId;

                if (item.Barcode != null)
                    lineRequest.BarcodeId = item.Barcode.Id;

                if (item.UnitOfMeasure != null)
                    lineRequest.Uom = item.UnitOfMeasure.Id;

                if (item.SelectedVariant != null)
                    lineRequest.VariantId = item.SelectedVariant.Id;

                req.ItemPriceCheckLineRequests.Add(lineRequest);


                ItemPriceCheckResponse response = proxy.ItemPriceCheck(req);

                return fact.BuildPrice(response);

            }
            catch (DordaViaException exc)
            {
                Exception exception;

                switch (exc.StatusCode)
                {
                    case StatusCode.ItemNotFound:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    case StatusCode.CommunicationError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ItemNotFound, ex);
            }

        }

        /// <summary>
        /// Prices several items in one service call with one request line per item. ItemFactory
        /// then writes each returned price onto the matching item in the given list, and that same
        /// list is returned.
        /// </summary>
        public List<RetailItem> RetailItemPriceCheck(List<RetailItem> items, Terminal terminal)
        {
            try
            {
                POS proxy = new POS();
                ItemFactory fact = new ItemFactory();

                var req = new ItemPriceCheckRequest
                {
                    CurrencyCode = terminal.Store.Currency.Id,
                    CurrencyFactor = 1,
                    CustDiscGroup = String.Empty,
                    CustomerId = String.Empty,
                    Id = String.Empty,
                    MemberCardNo = String.Empty,
                    MemberPriceGroupCode = String.Empty,
                    StaffId = terminal.User.Id,
                    StoreId = terminal.Store.Id,
                    TerminalId = terminal.Id
                };

                ItemPriceCheckLineRequest lineRequest = null;
                int lineCount = 1;

                foreach (RetailItem item in items)
                {
                    lineRequest = new ItemPriceCheckLineRequest
                    {
                        LineType = LineType.Item,
                        BarcodeId = string.Empty,
                        CurrencyCode = terminal.Store.Currency.Id,
                        CurrencyFactor = 1,
                        ItemId = item.Id,
                        LineNumber = lineCount++,
                        Quantity = 1,
                        Uom = String.Empty,
                        VariantId = String.Empty
                    };
                    
                    if (item.Barcode != null)
                        lineRequest.BarcodeId = item.Barcode.Id;

                    if (item.UnitOfMeasure != null)
                        lineRequest.Uom = item.UnitOfMeasure.Id;

                    if (item.SelectedVariant != null)
                        lineRequest.VariantId = item.SelectedVariant.Id;

                    // An empty items list sends a request with no lines; if the call succeeds, the
                    // empty list comes back as is.
                    req.ItemPriceCheckLineRequests.Add(lineRequest);
                }

                // If this call throws, no item in the list gets a price, because prices are
                // written only after a response arrives.
                ItemPriceCheckResponse response = proxy.ItemPriceCheck(req);

                // Items whose ids appear in no response line keep whatever Price they had before
                // the call.
                return fact.BuildPrice(items,response);
            }
            catch (DordaViaException exc)
            {
                Exception exception;

                switch (exc.StatusCode)
                {
                    case StatusCode.ItemNotFound:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    case StatusCode.CommunicationError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ItemNotFound, ex);
            }

        }


        /// <summary>
        /// Batch form of the transaction price check: one numbered line per item, the transaction's
        /// customer and loyalty card in the header, and prices written back onto the passed list.
        /// </summary>
        public List<RetailItem> RetailItemPriceCheckInTransaction(List<RetailItem> items, RetailTransaction transaction)
        {
            try
            {
                POS proxy = new POS();
                ItemFactory fact = new ItemFactory();

                var req = new ItemPriceCheckRequest
                {
                    CurrencyCode = transaction.Terminal.Store.Currency.Id,
                    CurrencyFactor = 1,
                    CustDiscGroup = String.Empty,
                    CustomerId = String.Empty,
                    Id = String.Empty,
                    MemberCardNo = String.Empty,
                    MemberPriceGroupCode = String.Empty,
                    StaffId = transaction.Terminal.User.Id,
                    StoreId = transaction.Terminal.Store.Id,
                    TerminalId = transaction.Terminal.Id
                };

                ItemPriceCheckLineRequest lineRequest = null;
                int lineCount = 1;

                if (transaction.Customer != null)
                    req.CustomerId = transaction.Customer.Id;

                if (transaction.LoyaltyContact != null)
                    req.MemberCardNo = transaction.LoyaltyContact.CardId;

                foreach (RetailItem item in items)
                {
                    lineRequest = new ItemPriceCheckLineRequest
                    {
                        LineType = LineType.Item,
                        BarcodeId = string.Empty,
                        CurrencyCode = transaction.Terminal.Store.Currency.Id,
                        CurrencyFactor = 1,
                        ItemId = item.Id,
                        LineNumber = lineCount++,
                        Quantity = 1,
                        VariantId = String.Empty
                    };

                    if (item.Barcode != null)
                        lineRequest.BarcodeId = item.Barcode.Id;

                    if (item.UnitOfMeasure != null)
                        lineRequest.Uom = item.UnitOfMeasure.Id;

                    if (item.SelectedVariant != null)
                        lineRequest.VariantId = item.SelectedVariant.Id;

                    req.ItemPriceCheckLineRequests.Add(lineRequest);
                }

                ItemPriceCheckResponse response = proxy.ItemPriceCheck(req);

                return fact.BuildPrice(items, response);
            }
            catch (DordaViaException exc)
            {
                Exception exception;

                switch (exc.StatusCode)
                {
                    case StatusCode.ItemNotFound:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    case StatusCode.CommunicationError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.ItemNotFound, exc);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ItemNotFound, ex);
            }

        }
        #endregion

        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            throw new NotImplementedException();
        }

        public RetailItem GetRetailItemById(string itemId, string uomId = "")
        {
            throw new NotImplementedException();
        }

        public RetailItem GetRetailItemByBarcode(string barcode, string uomId = "")
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> GetRetailItems(bool loadDetails)
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> GetRetailItemsByItemSearch(string searchString)
        {
            throw new NotImplementedException();
        }

        public List<PLUMenuRetailItem> GetPLUMenuRetailItems()
        {
            throw new NotImplementedException();
        }

        public List<Variant> GetVariantsByItemId(string itemId)
        {
            throw new NotImplementedException();
        }

        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the cross-sell item ids for an item in a store exactly as the proxy returns
        /// them, with no mapping.
        /// </summary>
        public List<string> GetCrossSellRetailItemIds(string storeId, string itemId)
        {
            try
            {
                POS proxy = new POS();
                return proxy.ItemCrossSelling(storeId, itemId);
            }
            catch (DordaViaException ex)
            {
                Exception exc;

                // Every status here uses POSServerError; CommunicationError still becomes a
                // NetworkCommunicationException.
                switch (ex.StatusCode)
                {
                    case StatusCode.ItemNotFound:
                        exc = new UIException(UIErrorMsgCode.POSServerError, ex);
                        break;
                    case StatusCode.CommunicationError:
                        exc = new NetworkCommunicationException(UIErrorMsgCode.POSServerError, ex);
                        break;
                    default:
                        exc = new UIException(UIErrorMsgCode.POSServerError, ex);
                        break;
                }
                throw exc;
            }
            catch (Exception exception)
            {
                throw new UIException(UIErrorMsgCode.POSServerError, exception);
            }
        }
        #endregion
    }    
}
