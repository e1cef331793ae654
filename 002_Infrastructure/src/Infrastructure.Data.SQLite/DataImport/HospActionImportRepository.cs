/*
 * Mirrors imported hospitality action codes into the HospAction table. DeleteAll clears it, and
 * Save upserts each entry by CODE with a prepared statement, deleting entries flagged Del instead,
 * all inside one transaction on one connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospActionImportRepository
    {
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from HospAction", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A row that clashes on a unique constraint is replaced instead of failing, so a resent
        /// code overwrites its description.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO HospAction(
        CODE,
        DESCRIPTION) 
VALUES( @CODE,
        @DESCRIPTION)
";


        /// <summary>
        /// A null or empty list returns without touching the database. Entries apply in list order,
        /// so the last entry for a code decides its final state.
        /// </summary>
        public void Save(List<HospAction> hospActions)
        {
            if (hospActions == null || hospActions.Count == 0) return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // The entry's Id feeds the CODE column.
                        var pId = new SqliteParameter("@CODE", DbType.String);
                        var pDes = new SqliteParameter("@DESCRIPTION", DbType.String);


                        cmd.Parameters.Add(pId);
                        cmd.Parameters.Add(pDes);


                        cmd.Prepare();

                        foreach (HospAction entry in hospActions)
                        {
                            if (entry.Del)
                            {
                                Delete(entry.Id, conn);
                                continue;
                            }
                            pId.Value = entry.Id;
                            pDes.Value = entry.Des;

                            cmd.ExecuteNonQuery();
                        }
                        // Commits inserts and deletes together. An exception before this point
                        // rolls both back when the transaction is disposed.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }


        /// <summary>
        /// Removes the row whose CODE equals Id. It runs on Save's connection and so inside its
        /// open transaction; with no match it deletes nothing.
        /// </summary>
        private void Delete(string Id,SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from HospAction where CODE= @CODE";
                cmd.Parameters.Add(new SqliteParameter("@CODE", DbType.String) { Value = Id });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
