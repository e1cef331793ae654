/*
 * Imports item variant registrations into ITEMVARIANTREGISTRATION; each registration is an item
 * id, a variant id and six dimension values. Save processes the list in order under one
 * transaction on one connection. Entries marked for deletion are removed by their item and variant
 * id. All others go through a single prepared upsert whose eight parameters are rebound for each
 * entry. DeleteAll empties the table independently, so a full refresh clears first and then saves.
 */
using System.Collections.Generic;
using System.Data;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class ItemVariantRegistrationImportRepository
    {
        /// <summary>
        /// All six dimension slots are written on every upsert. A registration that uses fewer
        /// dimensions still overwrites the unused columns with whatever its remaining VD values
        /// hold.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO ITEMVARIANTREGISTRATION(ITEMID,
        VARIANTID,   
        VARIANTDIMENSION1,
        VARIANTDIMENSION2,
        VARIANTDIMENSION3,
        VARIANTDIMENSION4,
        VARIANTDIMENSION5,
        VARIANTDIMENSION6 ) 
VALUES(@ITEMID,
        @VARIANTID,   
        @VARIANTDIMENSION1,
        @VARIANTDIMENSION2,
        @VARIANTDIMENSION3,
        @VARIANTDIMENSION4,
        @VARIANTDIMENSION5,
        @VARIANTDIMENSION6)";

        /// <summary>
        /// Clears all registrations with a single statement on a fresh connection. Save does not
        /// depend on it having run first.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from ItemVariantRegistration", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<ItemVariantRegistration> itemVariantRegistrations)
        {
            // Null or empty input returns before a connection is opened.
            if (itemVariantRegistrations == null || itemVariantRegistrations.Count == 0)
                return;
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // The transaction wraps both the deletes and the upserts, so the table changes
                // only when Commit is reached. A failure midway leaves the table as it was before
                // Save.
                using (SqliteTransaction trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        // All eight parameters are bound as strings, dimensions included, so the
                        // dimension values are stored as text.
                        SqliteParameter pItemId = new SqliteParameter("@ITEMID", DbType.String);
                        SqliteParameter pVariantId = new SqliteParameter("@VARIANTID", DbType.String);
                        SqliteParameter pVariantDimension1 = new SqliteParameter("@VARIANTDIMENSION1", DbType.String);
                        SqliteParameter pVariantDimension2 = new SqliteParameter("@VARIANTDIMENSION2", DbType.String);
                        SqliteParameter pVariantDimension3 = new SqliteParameter("@VARIANTDIMENSION3", DbType.String);
                        SqliteParameter pVariantDimension4 = new SqliteParameter("@VARIANTDIMENSION4", DbType.String);
                        SqliteParameter pVariantDimension5 = new SqliteParameter("@VARIANTDIMENSION5", DbType.String);
                        SqliteParameter pVariantDimension6 = new SqliteParameter("@VARIANTDIMENSION6", DbType.String);
                    
                        cmd.Parameters.Add(pItemId);
                        cmd.Parameters.Add(pVariantId);
                        cmd.Parameters.Add(pVariantDimension1);
                        cmd.Parameters.Add(pVariantDimension2);
                        cmd.Parameters.Add(pVariantDimension3);
                        cmd.Parameters.Add(pVariantDimension4);
                        cmd.Parameters.Add(pVariantDimension5);
                        cmd.Parameters.Add(pVariantDimension6);
                        
                        // The insert is compiled once; the loop only swaps values and executes it.
                        cmd.Prepare();

                        foreach (ItemVariantRegistration itemVariantRegistration in itemVariantRegistrations)
                        {
                            // Del must be exactly true to delete. Example: the entries [(I1, V1,
                            // Del=true), (I1, V2)] remove I1/V1 and then upsert I1/V2, both in the
                            // same transaction.
                            if (itemVariantRegistration.Del == true)
                            {
                                Delete(itemVariantRegistration.ItId, itemVariantRegistration.VId, conn);
                            }
                            else
                            {
                                // Each of the eight values is reassigned here, so nothing carries
                                // over from the previous registration.
                                pItemId.Value = itemVariantRegistration.ItId;
                                pVariantId.Value = itemVariantRegistration.VId;
                                pVariantDimension1.Value = itemVariantRegistration.VD1;
                                pVariantDimension2.Value = itemVariantRegistration.VD2;
                                pVariantDimension3.Value = itemVariantRegistration.VD3;
                                pVariantDimension4.Value = itemVariantRegistration.VD4;
                                pVariantDimension5.Value = itemVariantRegistration.VD5;
                                pVariantDimension6.Value = itemVariantRegistration.VD6;

                                cmd.ExecuteNonQuery();
                            }
                        }
                        // A single commit covers the whole list.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Matches on both item id and variant id, so other variants of the same item stay. It uses
        /// the caller's connection and therefore runs inside its transaction.
        /// </summary>
        private void Delete(string itemId, string VariantId, SqliteConnection conn)
        {
            
                
                using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from ItemVariantRegistration where ItemId = @ITEMID AND VariantId = @VARIANTID";
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", DbType.String) { Value = itemId });
                cmd.Parameters.Add(new SqliteParameter("@VARIANTID", DbType.String) { Value = VariantId });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
