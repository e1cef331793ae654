/*
 * Imports price rows into the Price table. Delete matches each row on store, item, variant, unit
 * of measure, customer discount group and loyalty scheme code; the currency code and unit price
 * are carried as data. Save applies the list in order inside one transaction on one connection,
 * deleting flagged rows through Delete and upserting the rest with a single prepared statement.
 * DeleteAll empties the table on its own connection, independently of Save.
 */
using System.Collections.Generic;
using System.Data;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class PriceImportRepository
    {
        /// <summary>
        /// Upserts write all eight columns, but CURRENCYCODE and UNITPRICE play no part in the
        /// match that Delete uses. A price is therefore removed whatever its currency.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO Price( STOREID,
        ITEMID,
        UOMID,
        VARIANTID,
        CUSTOMERDISCOUNTGROUP,
        LOYALTYSCHEMECODE,
        CURRENCYCODE,
        UNITPRICE)
VALUES(@STOREID,
        @ITEMID,
        @UOMID,
        @VARIANTID,
        @CUSTOMERDISCOUNTGROUP,
        @LOYALTYSCHEMECODE,
        @CURRENCYCODE,
        @UNITPRICE)";

        /// <summary>
        /// Runs one unfiltered statement on a new connection with no transaction, so a rollback in
        /// Save cannot undo it.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from Price", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<Price> prices)
        {
            // A null or empty list opens no connection and changes nothing.
            if (prices == null || prices.Count == 0)
                return;
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // The transaction covers the whole loop. If Commit is not reached, disposing the
                // transaction undoes every delete and upsert from this call.
                using (SqliteTransaction trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        SqliteParameter pStoreId = new SqliteParameter("@STOREID", DbType.String);
                        SqliteParameter pItemId = new SqliteParameter("@ITEMID", DbType.String);
                        SqliteParameter pUOMId = new SqliteParameter("@UOMID", DbType.String);
                        SqliteParameter pVariantId = new SqliteParameter("@VARIANTID", DbType.String);
                        SqliteParameter pCustomerDiscountGroup = new SqliteParameter("@CUSTOMERDISCOUNTGROUP", DbType.String);
                        SqliteParameter pLoyaltySchemeCode = new SqliteParameter("@LOYALTYSCHEMECODE", DbType.String);
                        SqliteParameter pCurrencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        // Only the price is bound as Decimal; the seven key and code fields are
                        // strings.
                        SqliteParameter pUnitPrice = new SqliteParameter("@UNITPRICE", DbType.Decimal);
                    
                        cmd.Parameters.Add(pStoreId);
                        cmd.Parameters.Add(pItemId);
                        cmd.Parameters.Add(pUOMId);
                        cmd.Parameters.Add(pVariantId);
                        cmd.Parameters.Add(pCustomerDiscountGroup);
                        cmd.Parameters.Add(pLoyaltySchemeCode);
                        cmd.Parameters.Add(pCurrencyCode);
                        cmd.Parameters.Add(pUnitPrice);
                        cmd.Prepare();

                        foreach (Price price in prices)
                        {
                            if (price.Del == true)
                            {
                                // Only Del equal to true deletes, and the match uses all six key
                                // fields. Example: a row for store S1, item I1, variant V1, UOM
                                // PCS, group G1 and scheme L1 is removed only if all six values
                                // equal the stored row; a row that differs in any one of them
                                // stays.
                                Delete(price.SI, price.It, price.Vid, price.UOMId, price.CDG, price.LSC, conn);
                            }
                            else
                            {
                                // All eight values are reset for each row, so no field carries
                                // over from the previous price.
                                pStoreId.Value = price.SI;
                                pItemId.Value = price.It;
                                pVariantId.Value = price.Vid;
                                pUOMId.Value = price.UOMId;
                                pCustomerDiscountGroup.Value = price.CDG;
                                pLoyaltySchemeCode.Value = price.LSC;
                                pCurrencyCode.Value = price.CC;
                                pUnitPrice.Value = price.UP;

                                cmd.ExecuteNonQuery();
                            }
                        }
                        // Committed once, after every entry has been handled.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Builds a fresh command for each deleted price. It runs on the caller's connection, so it
        /// executes inside that connection's transaction.
        /// </summary>
        private void Delete(string storeId, string ItemID, string VariantId, string UomId, string CDG, string LSC, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from Price where STOREID = @STOREID AND ITEMID = @ITEMID and VARIANTID = @VARIANTID and UOMID = @UOMID and CUSTOMERDISCOUNTGROUP = @CUSTOMERDISCOUNTGROUP and LOYALTYSCHEMECODE = @LOYALTYSCHEMECODE";
                cmd.Parameters.Add(new SqliteParameter("@STOREID", DbType.String) { Value = storeId });
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", DbType.String) { Value = ItemID });
                cmd.Parameters.Add(new SqliteParameter("@VARIANTID", DbType.String) { Value = VariantId });
                cmd.Parameters.Add(new SqliteParameter("@UOMID", DbType.String) { Value = UomId });
                cmd.Parameters.Add(new SqliteParameter("@CUSTOMERDISCOUNTGROUP", DbType.String) { Value = CDG });
                cmd.Parameters.Add(new SqliteParameter("@LOYALTYSCHEMECODE", DbType.String) { Value = LSC });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
