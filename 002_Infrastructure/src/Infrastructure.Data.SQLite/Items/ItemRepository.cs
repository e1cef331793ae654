/*
 * Reads retail items, units of measure, variants and PLU menu entries from the local SQLite
 * database. Most lookups open a Connection, delegate to a provider class and rethrow any exception
 * as POSSQLException with a status code for that operation. Barcode lookup builds on these
 * methods. The private overload resolves one barcode row into an item through GetRetailItemById,
 * UnitOfMeasureGetById and VariantProvider. The public overload retries it with the unit of
 * measure cleared and with a leading zero added.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Data.SQLite.Items;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items
{
    public class ItemRepository : IItemRepository
    {
        private static readonly string getBarcodeCommandText = @"Select * From Barcode where Barcode=@Id";
        private static readonly string getPLUMenuItemsCommandText = @"Select * From PLU where IsDeleted=0";

        /// <summary>
        /// The item row is fetched by ItemProvider.Get with the given uomId, and the default empty
        /// string is passed on unchanged. Failures surface as POSSQLException with
        /// GetItemByIdError.
        /// </summary>
        public RetailItem GetRetailItemById(string itemId, string uomId = "")
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    ItemProvider cItem = new ItemProvider();
                    return cItem.Get(conn, itemId, uomId);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetItemByIdError, ex);
            }
        }


        public ItemImage ImageGetByRetailItemId(string itemId, ImageSize imageSize)
        {
            return null;
        }

        public List<Inventory> RetailItemsInStockGet(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays)
        {
            return null;
        }

        public decimal RetailItemPriceCheck(RetailItem item, Terminal terminal)
        {
            throw new NotImplementedException();
        }

        public decimal RetailItemPriceCheckInTransaction(RetailItem item, RetailTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> RetailItemPriceCheck(List<RetailItem> items, Terminal terminal)
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> RetailItemPriceCheckInTransaction(List<RetailItem> items, RetailTransaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hands loadDetails to ItemProvider.GetFirst500 and wraps failures with GetItemsError.
        /// </summary>
        public List<RetailItem> GetRetailItems(bool loadDetails)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    ItemProvider cItem = new ItemProvider();
                    return cItem.GetFirst500(conn, loadDetails);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetItemsError, ex);
            }
        }

        /// <summary>
        /// The search string goes unchanged to ItemProvider.Search, and failures are wrapped with
        /// GetItemsByItemSearchError.
        /// </summary>
        public List<RetailItem> GetRetailItemsByItemSearch(string searchString)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    ItemProvider cItem = new ItemProvider();
                    return cItem.Search(conn, searchString);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetItemsByItemSearchError, ex);
            }
        }

        /// <summary>
        /// Resolves one barcode on a connection that is already open. The result starts as an
        /// UnknownItem, so a barcode with no matching row returns that placeholder rather than
        /// null, which IsNotFound detects. Only the first matching row is used. Any exception,
        /// including POSSQLExceptions from the nested lookups, is wrapped again with
        /// GetItemByBarcodeError.
        /// </summary>
        private RetailItem GetRetailItemByBarcode(SqliteConnection conn, string barcode,string uomId)
        {
            var factory = new BarcodeFactory();
            RetailItem retailItem = new UnknownItem();

            try
            {
                // get barcode, linked item and UOM

                SqliteCommand command = new SqliteCommand(getBarcodeCommandText, conn);
                command.Parameters.Add("@Id", System.Data.DbType.String).Value = barcode;
                var reader = command.ExecuteReader();
                if (reader.Read())
                {
                    Barcode barcodeToAdd = factory.BuildEntity(reader);

                    // The item is loaded through GetRetailItemById, which opens its own Connection
                    // instead of using conn.
                    retailItem = GetRetailItemById(barcodeToAdd.ItemId);
                    retailItem.Barcode = barcodeToAdd;

                    // An explicit uomId takes precedence over the unit stored on the barcode; if
                    // both are empty, the unit set by GetRetailItemById is kept.
                    if (!string.IsNullOrEmpty(uomId))
                    {
                        retailItem.UnitOfMeasure = UnitOfMeasureGetById(uomId);
                    }
                    else
                    if (!string.IsNullOrEmpty(barcodeToAdd.UnitOfMeasureId))
                    {
                        retailItem.UnitOfMeasure = UnitOfMeasureGetById(barcodeToAdd.UnitOfMeasureId);
                    }

                    if (!string.IsNullOrEmpty(barcodeToAdd.VariantId))
                    {
                        // The variant is fetched on a separate Connection, keyed by both the
                        // barcode's item id and its variant id.
                        using (Connection cnn = new Connection())
                        {
                            VariantProvider cVariant = new VariantProvider();
                            retailItem.SelectedVariant = cVariant.Get(cnn, barcodeToAdd.ItemId, barcodeToAdd.VariantId);
                        }
                    }
                }

                reader.Close();
                command.Dispose();

                return retailItem;
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetItemByBarcodeError, ex);
            }
        }

        /// <summary>
        /// Treats both a null result and the UnknownItem placeholder as a miss.
        /// </summary>
        private static bool IsNotFound(RetailItem item)
        {
            return item == null || item is UnknownItem;
        }

        /// <summary>
        /// Tries up to four lookups on one connection and stops at the first hit. For barcode
        /// "123456789012" with uomId "KG" the order is (123456789012, KG), (123456789012, empty),
        /// (0123456789012, KG), (0123456789012, empty). With an empty uomId only the first and
        /// third lookups run. A 13-character barcode never gets the zero-prefixed retry. Exceptions
        /// from the private overload are not caught here.
        /// </summary>
        public RetailItem GetRetailItemByBarcode(string barcode, string uomId = "")
        {
            using (var conn = SqliteHelper.DatabaseConnection())
            {
                var result = GetRetailItemByBarcode(conn, barcode, uomId);

                if (IsNotFound(result) && uomId != string.Empty)
                {
                    result = GetRetailItemByBarcode(conn, barcode, string.Empty);
                }

                // If lookup fails, try adding a leading 0 if barcode is 12 characters.
                if (IsNotFound(result) && barcode.Length == 12)
                {
                    result = GetRetailItemByBarcode(conn, '0' + barcode, uomId);
                    if (IsNotFound(result) && uomId != string.Empty)
                    {
                        result = GetRetailItemByBarcode(conn, '0' + barcode, string.Empty);
                    }
                }

                // The connection is closed explicitly here and then disposed by the using block.
                SqliteHelper.CloseDBConnection(conn);

                return result;
            }
        }

        /// <summary>
        /// Returns whatever UOMProvider.Get finds for the id, and failures become POSSQLException
        /// with GetUnitOfMeasureByIdError.
        /// </summary>
        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    UOMProvider cUnit = new UOMProvider();
                    return cUnit.Get(conn, id);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetUnitOfMeasureByIdError, ex);
            }
        }

        /// <summary>
        /// Failures here are reported with GetItemByIdError, the same status code that
        /// GetRetailItemById uses.
        /// </summary>
        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    ItemUnitOfMeasureProvider itemUnitOfMeasureProvider = new ItemUnitOfMeasureProvider();
                    return itemUnitOfMeasureProvider.GetAllForItem(conn,itemId);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetItemByIdError, ex);
            }
        }

        /// <summary>
        /// Lists the item's variants through VariantProvider.GetItemVariants, and failures use
        /// GetVariantsByItemIdError.
        /// </summary>
        public List<Variant> GetVariantsByItemId(string itemId)
        {
            try
            {
                using (Connection conn = new Connection())
                {
                    VariantProvider cVariant = new VariantProvider();
                    return cVariant.GetItemVariants(conn, itemId);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetVariantsByItemIdError, ex);
            }
        }

        /// <summary>
        /// Builds one PLUMenuRetailItem per PLU row whose IsDeleted is 0, in the order the query
        /// returns them. The connection comes from SqliteHelper and is closed with
        /// CloseDBConnection after all rows are read. Failures are wrapped with
        /// GetPLUMenuItemsError.
        /// </summary>
        public List<PLUMenuRetailItem> GetPLUMenuRetailItems()
        {
            var factoryPLUMenuItemFactory = new PLUMenuItemFactory();

            var retVal = new List<PLUMenuRetailItem>();

            try
            {
                var conn = SqliteHelper.DatabaseConnection();
                SqliteCommand command = new SqliteCommand(getPLUMenuItemsCommandText, conn);
                var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    retVal.Add(factoryPLUMenuItemFactory.BuildEntity(reader));
                }

                reader.Close();
                command.Dispose();
                SqliteHelper.CloseDBConnection(conn);

                return retVal;
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetPLUMenuItemsError, ex);
            }
        }

        public List<string> GetCrossSellRetailItemIds(string storeId, string itemId)
        {
            throw new NotImplementedException();
        }
    }
}
