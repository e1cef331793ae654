/*
 * Looks up an item's unit price in the PRICE table, falling back from the most specific match to
 * the most general. The shared query always matches store, item, customer discount group and
 * loyalty scheme exactly. GetItemPrice runs it up to four times with different variant and unit
 * values, where an empty string selects the row stored without that value. The first attempt that
 * yields a non-null price wins; if none does, the result is zero.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;
using System;
using System.Data;

namespace Infrastructure.Data.SQLite.Items
{
    class PriceProvider : DataProvider
    {
        private const string tableName = "PRICE";

        public PriceProvider() : base()
        {
        }

        /// <summary>
        /// Holds only the query text; each attempt creates a fresh command and binds all six
        /// parameters, so no value carries over between attempts.
        /// </summary>
        private SqliteCommand CreatePriceCommand(Connection connection)
        {
            return connection.CreateCommand("Select UNITPRICE"
                                                + " From " + tableName
                                                + " where StoreId=@StoreId" 
                                                + " and ItemId=@ItemId"
                                                + " and VariantId=@VariantId"
                                                + " and UomId=@UomId"
                                                + " and CustomerDiscountGroup=@CustomerDiscountGroup" 
                                                + " and LoyaltySchemeCode=@LoyaltySchemeCode");
        }

        /// <summary>
        /// Attempts run in this order: variant and unit, variant only, unit only, plain item. If
        /// the only row for variant V in unit PCS is a plain-item row priced 5.00, the first three
        /// queries miss and the fourth returns 5.00.
        /// </summary>
        public decimal GetItemPrice(Connection connection, string storeId, string itemId, string variantId, string uomId,
            string customerDiscountGroup, string loyaltySchemeCode)
        {
            object price;
            //Try to get price with filters
            using (Mono.Data.Sqlite.SqliteCommand cmd = CreatePriceCommand(connection))
            {
                cmd.Parameters.Add("@StoreId", DbType.String).Value = storeId;
                cmd.Parameters.Add("@ItemId", DbType.String).Value = itemId;
                cmd.Parameters.Add("@VariantId", DbType.String).Value = variantId;
                cmd.Parameters.Add("@UomId", DbType.String).Value = uomId;
                cmd.Parameters.Add("@CustomerDiscountGroup", DbType.String).Value = customerDiscountGroup;
                cmd.Parameters.Add("@LoyaltySchemeCode", DbType.String).Value = loyaltySchemeCode;

                // ExecuteScalar yields null when no row matches and DBNull when the matched
                // UNITPRICE is NULL; both fall through to the next attempt.
                price = cmd.ExecuteScalar();

                if ((price != DBNull.Value) && (price != null))
                    return (decimal)price;
            }

            //Try to get variant price without UOM
            using (Mono.Data.Sqlite.SqliteCommand cmd = CreatePriceCommand(connection))
            {
                cmd.Parameters.Add("@StoreId", DbType.String).Value = storeId;
                cmd.Parameters.Add("@ItemId", DbType.String).Value = itemId;
                cmd.Parameters.Add("@VariantId", DbType.String).Value = variantId;
                cmd.Parameters.Add("@UomId", DbType.String).Value = string.Empty;
                cmd.Parameters.Add("@CustomerDiscountGroup", DbType.String).Value = customerDiscountGroup;
                cmd.Parameters.Add("@LoyaltySchemeCode", DbType.String).Value = loyaltySchemeCode;

                price = cmd.ExecuteScalar();

                if ((price != DBNull.Value) && (price != null))
                    return (decimal)price;
            }

            //Try to get UOM price without variant
            using (Mono.Data.Sqlite.SqliteCommand cmd = CreatePriceCommand(connection))
            {
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@StoreId", DbType.String).Value = storeId;
                cmd.Parameters.Add("@ItemId", DbType.String).Value = itemId;
                cmd.Parameters.Add("@VariantId", DbType.String).Value = string.Empty;
                cmd.Parameters.Add("@UomId", DbType.String).Value = uomId;
                cmd.Parameters.Add("@CustomerDiscountGroup", DbType.String).Value = customerDiscountGroup;
                cmd.Parameters.Add("@LoyaltySchemeCode", DbType.String).Value = loyaltySchemeCode;

                price = cmd.ExecuteScalar();

                if ((price != DBNull.Value) && (price != null))
                    return (decimal)price;
            }

            //Try to get item price
            using (Mono.Data.Sqlite.SqliteCommand cmd = CreatePriceCommand(connection))
            {
                cmd.Parameters.Clear();
                cmd.Parameters.Add("@StoreId", DbType.String).Value = storeId;
                cmd.Parameters.Add("@ItemId", DbType.String).Value = itemId;
                cmd.Parameters.Add("@VariantId", DbType.String).Value = string.Empty;
                cmd.Parameters.Add("@UomId", DbType.String).Value = string.Empty;
                cmd.Parameters.Add("@CustomerDiscountGroup", DbType.String).Value = customerDiscountGroup;
                cmd.Parameters.Add("@LoyaltySchemeCode", DbType.String).Value = loyaltySchemeCode;

                price = cmd.ExecuteScalar();

                if ((price != DBNull.Value) && (price != null))
                    return (decimal)price;
            }

            // Reached only when all four lookups miss, so a missing price and a stored zero both
            // come back as 0.
            return decimal.Zero;
        }
    }
}
