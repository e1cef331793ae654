/*
 * Imports item unit-of-measure rows into ITEMUNITOFMEASURE, with Delete matching on the pair of
 * item id and code. Save opens one connection and one transaction and prepares a single upsert.
 * For each entry it either deletes the matching pair or binds and runs the upsert, and the commit
 * at the end applies the batch as a whole. DeleteAll wipes the table separately on its own
 * connection.
 */
using System.Collections.Generic;
using System.Data;
using DordaVia.Contracts.Data.Inventory.Replication;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;


namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class ItemUOMImportRepository
    {
        /// <summary>
        /// COUNTASONE and UOMORDER are in the column list, but Save always binds fixed values to
        /// them. Stored rows therefore carry false and 0 in those columns whatever the source
        /// holds.
        /// </summary>
        private string sqlInsert = @"INSERT OR REPLACE INTO ITEMUNITOFMEASURE(ITEMID, CODE, QTYPERUNITOFMEASURE, COUNTASONE, UOMORDER, SELECTION)
              VALUES(@ITEMID, @CODE, @QTYPERUNITOFMEASURE, @COUNTASONE, @UOMORDER, @SELECTION)
";

        /// <summary>
        /// This is an unfiltered delete on its own connection, so it runs outside any Save
        /// transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from ITEMUNITOFMEASURE", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<ItemUOM> itemUoms)
        {
            // Returns early on null or empty input, leaving the table untouched.
            if (itemUoms == null || itemUoms.Count == 0)
                return;
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteTransaction trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        SqliteParameter pItemId = new SqliteParameter("@ITEMID", DbType.String);
                        SqliteParameter pUomCode = new SqliteParameter("@CODE", DbType.String);
                        SqliteParameter pQtyPerUnitOfMeasure = new SqliteParameter("@QTYPERUNITOFMEASURE", DbType.Decimal);
                        // COUNTASONE and SELECTION are bound from .NET bool values; SQLite has no
                        // separate boolean storage type.
                        SqliteParameter pCountAsOne = new SqliteParameter("@COUNTASONE", DbType.Boolean);
                        SqliteParameter pUomorder = new SqliteParameter("@UOMORDER", DbType.Int32);
                        SqliteParameter pSelection = new SqliteParameter("@SELECTION", DbType.Boolean);

                        cmd.Parameters.Add(pItemId);
                        cmd.Parameters.Add(pUomCode);
                        cmd.Parameters.Add(pQtyPerUnitOfMeasure);
                        cmd.Parameters.Add(pCountAsOne);
                        cmd.Parameters.Add(pUomorder);
                        cmd.Parameters.Add(pSelection);
                        cmd.Prepare();

                        foreach (var itemUom in itemUoms)
                        {
                            // Only an entry whose Del is true takes the delete path. The removal
                            // matches both It and Cd, so other codes of the same item survive.
                            // Example: deleting (A, BOX) leaves (A, PCS) in place.
                            if (itemUom.Del == true)
                            {
                                Delete(itemUom.It, itemUom.Cd, conn);
                            }
                            else
                            {
                                pItemId.Value = itemUom.It;
                                pUomCode.Value = itemUom.Cd;
                                pQtyPerUnitOfMeasure.Value = itemUom.Qty;
                                pCountAsOne.Value = false; //Not used
                                pUomorder.Value = 0; //Not used
                                pSelection.Value = itemUom.Si;
                                cmd.ExecuteNonQuery();
                            }
                        }
                        // Commit happens once, after the loop. An exception anywhere above skips
                        // it, and disposing the transaction rolls the batch back.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Both conditions must hold, so the command removes only rows for that exact item and
        /// code, and none if the pair is absent.
        /// </summary>
        private void Delete(string itemId, string code, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from ITEMUNITOFMEASURE where ITEMID = @ITEMID and CODE = @CODE";
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", DbType.String) { Value = itemId });
                cmd.Parameters.Add(new SqliteParameter("@CODE", DbType.String) { Value = code });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
