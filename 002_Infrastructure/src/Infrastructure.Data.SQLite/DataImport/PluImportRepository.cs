/*
 * Imports PLU entries into the PLU table; each entry is a store id, a page id and a page index,
 * together with an item id, a description and an image. Save runs the list through one transaction
 * on one connection. Entries flagged for deletion go to Delete, which finds them by store, page
 * and index. The rest are upserted with one prepared statement. DeleteAll clears the table on its
 * own.
 */
using System.Collections.Generic;
using System.Data;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class PluImportRepository
    {
        /// <summary>
        /// OR REPLACE lets a resent entry overwrite the row it clashes with on a unique key, rather
        /// than failing the batch.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO PLU( 
        STOREID,
        PAGEID,
        PAGEINDEX,
        ITEMID,
        DESCRIPTION,
        ITEMIMAGE)
VALUES(
       @STOREID,
       @PAGEID,
       @PAGEINDEX,
       @ITEMID,
       @DESCRIPTION,
       @ITEMIMAGE)";

        /// <summary>
        /// Clears the whole table on a separate connection, outside any Save transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from PLU", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<Plu> plus)
        {
            // Returns at once for null or empty input, without opening a connection.
            if (plus == null || plus.Count == 0)
                return;
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (SqliteTransaction trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        SqliteParameter pStoreId = new SqliteParameter("@STOREID", DbType.String);
                        SqliteParameter pPageId = new SqliteParameter("@PAGEID", DbType.String);
                        SqliteParameter pPageIndex = new SqliteParameter("@PAGEINDEX", DbType.String);
                        SqliteParameter pItemId = new SqliteParameter("@ITEMID", DbType.String);
                        SqliteParameter pDescription = new SqliteParameter("@DESCRIPTION", DbType.String);
                        SqliteParameter pItemImage = new SqliteParameter("@ITEMIMAGE", DbType.String);

                    
                        cmd.Parameters.Add(pStoreId);
                        cmd.Parameters.Add(pItemId);
                        cmd.Parameters.Add(pPageId);
                        cmd.Parameters.Add(pPageIndex);
                        cmd.Parameters.Add(pDescription);
                        cmd.Parameters.Add(pItemImage);
                        // The insert is prepared once for the whole list.
                        cmd.Prepare();

                        foreach (Plu plu in plus)
                        {
                            // Only Del equal to true deletes. The delete key is SI, PI and PIX, so
                            // the item id on a deleted entry plays no part. Example: the entry
                            // (S1, page 2, index 5, Del=true) removes whatever item is stored at
                            // that store, page and index.
                            if (plu.Del == true)
                            {
                                Delete(plu.SI, plu.PI, plu.PIX, conn);
                            }
                            else
                            {
                                // All six values are overwritten on each row, so no field carries
                                // over from the previous entry.
                                pStoreId.Value = plu.SI;
                                pPageId.Value = plu.PI;
                                pPageIndex.Value = plu.PIX;
                                pItemId.Value = plu.ITID;
                                pDescription.Value = plu.DES;
                                pItemImage.Value = plu.III;
                                
                                cmd.ExecuteNonQuery();
                            }
                        }
                        // One commit covers the whole list. A throw before this point rolls
                        // everything back when the transaction is disposed.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Deletes by the three-part key of store, page and index. It runs on the caller's
        /// connection, so it belongs to the open transaction.
        /// </summary>
        private void Delete(string StoreId, int PageId, int PageIndex, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from PLU where STOREID = @STOREID AND PAGEID = @PAGEID and PAGEINDEX = @PAGEINDEX";
                cmd.Parameters.Add(new SqliteParameter("@STOREID", DbType.String) { Value = StoreId });
                cmd.Parameters.Add(new SqliteParameter("@PAGEID", DbType.Int32) { Value = PageId });
                cmd.Parameters.Add(new SqliteParameter("@PAGEINDEX", DbType.Int32) { Value = PageIndex });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
