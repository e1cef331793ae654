/*
 * Keeps the local HospStatusColorSet table in step with imported colour-set headers keyed by
 * COLORSETID. Save writes the whole list in one transaction, reusing a single prepared upsert
 * command. Entries flagged Del are handed to Delete on the same open connection and skip the
 * insert. DeleteAll empties the table separately, so a full refresh calls it first and then Save.
 * The per-status colours belong to HospStatusColorSetline and are written by that class.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospStatusColorSetImportRepository
    {
        /// <summary>
        /// OR REPLACE makes a repeated COLORSETID overwrite the stored DESCRIPTION instead of
        /// raising a constraint error.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO HospStatusColorSet(
        COLORSETID,
        DESCRIPTION) 
VALUES( @COLORSETID,
        @DESCRIPTION)
";
        /// <summary>
        /// Deletes all colour-set headers in one statement on a short-lived connection.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from HospStatusColorSet", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<HospStatusColorSet> hospStatusColorSets)
        {
            // Null or empty lists return immediately without touching the database.
            if (hospStatusColorSets == null || hospStatusColorSets.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        var paramId = new SqliteParameter("@COLORSETID", System.Data.DbType.String);
                        var paramDescription = new SqliteParameter("@DESCRIPTION", System.Data.DbType.String);

                        cmd.Parameters.Add(paramId);
                        cmd.Parameters.Add(paramDescription);
                 
                        // Compiled once; each entry then only rebinds Id and Des before executing.
                        cmd.Prepare();

                        foreach (var item in hospStatusColorSets)
                        {
                            // Entries are applied in list order, so a Del entry after an upsert of
                            // the same ID leaves no row for that ID.
                            if (item.Del)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramDescription.Value = item.Des;
                         
                            cmd.ExecuteNonQuery();
                        }

                        // The commit follows the last entry; if an exception occurs first, the
                        // transaction is disposed uncommitted and rolled back.
                        transaction.Commit();
                    }
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Deletes the header whose COLORSETID equals Id; an unknown ID removes nothing.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from HospStatusColorSet where COLORSETID = @COLORSETID";
                cmd.Parameters.Add(new SqliteParameter("@COLORSETID", Id));
                cmd.ExecuteNonQuery();
            }
        }
    }
}
