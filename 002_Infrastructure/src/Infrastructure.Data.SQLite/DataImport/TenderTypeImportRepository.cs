/*
 * Keeps the local TENDERTYPE table in step with a list of ReplTenderType records. Save writes the
 * whole list in one transaction: it upserts each record by ID, or deletes the row with that ID
 * when the record's Del flag is set. DeleteAll empties the table, and each public method opens and
 * closes its own connection.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TenderTypeImportRepository
    {
        /// <summary>
        /// If a new row conflicts with an existing key, INSERT OR REPLACE makes SQLite replace that
        /// row instead of raising a constraint error, so importing the same tender type twice
        /// updates it.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO TENDERTYPE(
        ID,
        NAME,
        DEFAULTFUNCTION) 
VALUES( @ID,
        @NAME,
        @DEFAULTFUNCTION)";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from TENDERTYPE", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        public void Save(System.Collections.Generic.List<ReplTenderType> tenderTypes)
        {
            // A null or empty list returns before any connection is opened.
            if (tenderTypes == null || tenderTypes.Count == 0)
            {
                return;
            }

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        var paramId = new SqliteParameter("@ID", DbType.String);
                        var paramName = new SqliteParameter("@NAME", DbType.String);
                        var paramDefaultFunction = new SqliteParameter("@DEFAULTFUNCTION", DbType.Int32);

                        command.Parameters.Add(paramId);
                        command.Parameters.Add(paramName);
                        command.Parameters.Add(paramDefaultFunction);
                        // The command is prepared once and its three parameter objects are reused,
                        // so each loop pass only changes their values.
                        command.Prepare();

                        foreach (var item in tenderTypes)
                        {
                            // Deletes and upserts run in list order. For the same Id, an upsert
                            // followed by a Del record leaves no row, while a Del record followed
                            // by an upsert leaves the upserted row.
                            if (item.Del)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramName.Value = item.Nam;
                            paramDefaultFunction.Value = item.DF;
                            command.ExecuteNonQuery();
                        }
                        // Commit is reached only if every item succeeds; if an exception leaves
                        // the loop, disposing the uncommitted transaction rolls back all writes
                        // from this call.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        private void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from TENDERTYPE where Id = @ID";
                // A null Id is bound as an empty string rather than NULL, so the WHERE clause
                // still compares against a text value.
                command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id ?? string.Empty });
                command.ExecuteNonQuery();
            }
        }
    }

}
