/*
 * Keeps the local HospStatusActionSetline table in step with imported action-set lines. Each row
 * is identified by the pair ACTIONSETID and LINENO, and carries a MAINSTATUSNO and an ACTIONCODE.
 * Save upserts each entry with one prepared command inside a transaction. Entries flagged Del are
 * sent to Delete, which matches on both key columns, so only that one line of its set is removed.
 * DeleteAll wipes every line of every set on a separate connection and belongs before Save in a
 * full reload.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospStatusActionSetlineImportRepository
    {
        string sqlInsert = @"
INSERT OR REPLACE INTO HospStatusActionSetline(
        ACTIONSETID,
        LINENO,
        MAINSTATUSNO,
        ACTIONCODE) 
VALUES( @ACTIONSETID,
        @LINENO,
        @MAINSTATUSNO,
        @ACTIONCODE)
";
        /// <summary>
        /// Clears all lines of all sets; no key is checked and no transaction is used.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from HospStatusActionSetline", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<HospStatusActionSetline> hospStatusActionSetlines)
        {
            // Returns at once on null or empty input, with no database access.
            if (hospStatusActionSetlines == null || hospStatusActionSetlines.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // These four parameter objects are created once and added to cmd. The loop
                        // below changes only their Value before each execution.
                        var paramId = new SqliteParameter("@ACTIONSETID", System.Data.DbType.String);
                        var paramLineNo = new SqliteParameter("@LINENO", System.Data.DbType.Int32);
                        var paramMainStatusNo = new SqliteParameter("@MAINSTATUSNO", System.Data.DbType.Int32);
                        var paramActionCode = new SqliteParameter("@ACTIONCODE", System.Data.DbType.String);

                        cmd.Parameters.Add(paramId);
                        cmd.Parameters.Add(paramLineNo);
                        cmd.Parameters.Add(paramMainStatusNo);
                        cmd.Parameters.Add(paramActionCode);
                     
                        // Preparing once lets every line in the list reuse the same compiled
                        // statement.
                        cmd.Prepare();

                        foreach (var item in hospStatusActionSetlines)
                        {
                            if (item.Del)
                            {
                                Delete(item.Id, item.Ln, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramLineNo.Value = item.Ln;
                            paramMainStatusNo.Value = item.Msn;
                            paramActionCode.Value = item.Ac;

                            cmd.ExecuteNonQuery();
                        }

                        // All upserts are committed together after the loop; if one fails, nothing
                        // is committed and the transaction is rolled back when it is disposed.
                        transaction.Commit();
                    }
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Matches on both ACTIONSETID and LINENO; if either differs from a stored row, that row is
        /// kept.
        /// </summary>
        private void Delete(string Id, int lineNo, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from HospStatusActionSetline where ACTIONSETID = @ACTIONSETID and LINENO = @LINENO";
                cmd.Parameters.Add(new SqliteParameter("@ACTIONSETID", Id));
                cmd.Parameters.Add(new SqliteParameter("@LINENO", lineNo));
                cmd.ExecuteNonQuery();
            }
        }
    }
}
