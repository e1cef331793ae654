/*
 * Imports staff records into the STAFF table. Save applies a batch inside one transaction, binding
 * each item's fields to a single prepared insert, or, when the item's Del is set, removing the row
 * by ID through Delete on the same connection. DeleteAll empties the table, and any row not
 * mentioned in a Save batch is left as it was.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class StaffImportRepository
    {
        /// <summary>
        /// On a key conflict the existing staff row is replaced whole, so every listed column takes
        /// the new item's values.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO STAFF(ID ,NAME,PASSWORD,STOREID,CHANGEPASSWORD,FIRSTNAME,LASTNAME , BLOCKED, BLOCKINGDATE , NAMEONRECEIPT) 
VALUES(@ID, @NAME,@PASSWORD,@STOREID,@CHANGEPASSWORD,@FIRSTNAME,@LASTNAME,@BLOCKED , @BLOCKINGDATE , @NAMEONRECEIPT)
";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var deleteCommand = new SqliteCommand("delete from STAFF", conn))
                {
                    deleteCommand.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<Staff> staff)
        {
            // Null or empty input returns without touching the database.
            if (staff == null || staff.Count == 0)
                return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // Disposing the transaction without reaching Commit rolls back every change made
                // so far in this batch.
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        // Created once so each item only updates values; the DbType on each fixes
                        // how its value is bound.
                        var paramId = new SqliteParameter("@ID", System.Data.DbType.String);
                        var paramName = new SqliteParameter("@NAME", System.Data.DbType.String);
                        var paramPassword = new SqliteParameter("@PASSWORD", System.Data.DbType.String);
                        var paramStoreId = new SqliteParameter("@STOREID", System.Data.DbType.String);
                        var paramForcePasswordChange = new SqliteParameter("@CHANGEPASSWORD", System.Data.DbType.Boolean);
                        var paramFirstName = new SqliteParameter("@FIRSTNAME", System.Data.DbType.String);
                        var paramLastName = new SqliteParameter("@LASTNAME", System.Data.DbType.String);
                        var paramBlocked = new SqliteParameter("@BLOCKED", System.Data.DbType.Boolean);
                        var paramBlockingDate = new SqliteParameter("@BLOCKINGDATE", System.Data.DbType.DateTime);
                        var paramNameOnRcpt = new SqliteParameter("@NAMEONRECEIPT", System.Data.DbType.String);

                        command.Parameters.Add(paramId);
                        command.Parameters.Add(paramName);
                        command.Parameters.Add(paramPassword);
                        command.Parameters.Add(paramStoreId);
                        command.Parameters.Add(paramForcePasswordChange);
                        command.Parameters.Add(paramFirstName);
                        command.Parameters.Add(paramLastName);
                        command.Parameters.Add(paramBlocked);
                        command.Parameters.Add(paramBlockingDate);
                        command.Parameters.Add(paramNameOnRcpt);

                        // Prepared once and run once per non-deleted item.
                        command.Prepare();

                        // Order matters when an ID appears twice: the last entry for that ID
                        // decides whether a row remains.
                        foreach (Staff item in staff)
                        {
                            if (item.Del)
                            {
                                // Deletion matches on ID alone, whatever store the row has.
                                Delete(item.Id, conn);
                            }
                            else
                            {
                                // Values are assigned in a different order from the Add calls
                                // above, which is harmless because the SQL binds them by parameter
                                // name.
                                paramId.Value = item.Id;
                                paramName.Value = item.Na;
                                paramStoreId.Value = item.Si;
                                paramForcePasswordChange.Value = item.CP;
                                paramPassword.Value = item.Pw;
                                paramFirstName.Value = item.Fn;
                                paramLastName.Value = item.Ln;
                                paramBlocked.Value = item.Bl;
                                // Bound as DbType.DateTime into BLOCKINGDATE.
                                paramBlockingDate.Value = item.BD;
                                paramNameOnRcpt.Value = item.NoR;

                                command.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Runs on the caller's connection and so inside its open transaction; an ID with no row
        /// deletes nothing.
        /// </summary>
        void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from STAFF where ID = @ID";
                command.Parameters.Add("@ID", System.Data.DbType.String).Value = Id;
                command.ExecuteNonQuery();
            }
        }
    }
}
