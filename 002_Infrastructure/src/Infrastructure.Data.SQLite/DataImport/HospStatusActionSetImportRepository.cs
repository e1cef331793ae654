/*
 * Keeps the local HospStatusActionSet table in step with an imported list of action-set headers
 * keyed by ACTIONSETID. Save upserts every entry through one reused, prepared command inside a
 * single transaction. Entries whose Del flag is set are passed to Delete on the same connection
 * and are not inserted. DeleteAll empties the table on its own connection and must run before Save
 * when replacing the whole table. This class writes only the header table; the action-set lines
 * live in HospStatusActionSetline and are handled separately.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospStatusActionSetImportRepository
    {
        /// <summary>
        /// On a key clash, OR REPLACE drops the old row and inserts the new one, so re-importing an
        /// ACTIONSETID updates its DESCRIPTION rather than failing.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO HospStatusActionSet(
        ACTIONSETID,
        DESCRIPTION) 
VALUES( @ACTIONSETID,
        @DESCRIPTION)
";
        /// <summary>
        /// Removes every action-set header in one statement, outside any transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from HospStatusActionSet", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<HospStatusActionSet> hospStatusActionSets)
        {
            // Null or empty input is a no-op and opens no connection.
            if (hospStatusActionSets == null || hospStatusActionSets.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        var paramId = new SqliteParameter("@ACTIONSETID", System.Data.DbType.String);
                        var paramDescription = new SqliteParameter("@DESCRIPTION", System.Data.DbType.String);

                        cmd.Parameters.Add(paramId);
                        cmd.Parameters.Add(paramDescription);
                 
                        // Prepared once for the whole list; each loop pass only rebinds Id and Des
                        // and then executes.
                        cmd.Prepare();

                        foreach (var item in hospStatusActionSets)
                        {
                            // A flagged entry only deletes, so its Des is ignored. An ID that is
                            // imported and later deleted in the same list ends up absent.
                            if (item.Del)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramDescription.Value = item.Des;
                         
                            cmd.ExecuteNonQuery();
                        }

                        // Nothing is committed until every entry has run; an exception leaves the
                        // transaction uncommitted, and disposing it rolls it back.
                        transaction.Commit();
                    }
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Removes the single header whose ACTIONSETID equals Id, using the connection that Save
        /// already opened.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from HospStatusActionSet where ACTIONSETID = @ACTIONSETID";
                cmd.Parameters.Add(new SqliteParameter("@ACTIONSETID", Id));
                cmd.ExecuteNonQuery();
            }
        }
    }
}
