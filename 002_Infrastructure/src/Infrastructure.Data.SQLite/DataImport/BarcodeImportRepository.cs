/*
 * Writes imported barcode records into the BARCODE table of the local SQLite database. DeleteAll
 * empties the table on its own connection. Save opens another connection, starts a transaction and
 * prepares one upsert command. It then walks the list and either removes a barcode flagged Del
 * through the private Delete helper or binds the barcode's fields and executes the upsert. The two
 * public methods share only the sqlInsert text and the database reached through SqliteHelper's
 * connection string.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using System.Data;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class BarcodeImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE makes SQLite drop any existing row that collides on a unique key and
        /// insert the new values, so re-importing a barcode overwrites it instead of failing.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO BARCODE(BARCODE,ITEMID,VARIANTID,UNITOFMEASUREID,BLOCKED,DESCRIPTION) 
VALUES(@BARCODE,@ITEMID,@VARIANTID,@UNITOFMEASUREID,@BLOCKED,@DESCRIPTION)
";
        /// <summary>
        /// Removes every barcode row in a single statement, outside any transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from Barcode", conn))
                {
                    command.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<DordaVia.Contracts.Data.POS.Barcode> barcodes)
        {
            // A null or empty list returns before any connection is opened, so the database is not
            // touched.
            if (barcodes == null || barcodes.Count == 0)
            {
                return;
            }

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteTransaction tr = conn.BeginTransaction())
                {
                    using (SqliteCommand command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;
                        // The parameter objects are created once and kept in locals, so each loop
                        // pass only changes their Value. Their names match the placeholders in
                        // sqlInsert, which is how they bind.
                        SqliteParameter parId = new SqliteParameter("@BARCODE", DbType.String);
                        SqliteParameter parItem = new SqliteParameter("@ITEMID", DbType.String);
                        SqliteParameter parVar = new SqliteParameter("@VARIANTID", DbType.String);
                        SqliteParameter parUom = new SqliteParameter("@UNITOFMEASUREID", DbType.String);
                        SqliteParameter parBlocked = new SqliteParameter("@BLOCKED", DbType.Boolean);
                        SqliteParameter parDesc = new SqliteParameter("@DESCRIPTION", DbType.String);

                        command.Parameters.Add(parId);
                        command.Parameters.Add(parItem);
                        command.Parameters.Add(parVar);
                        command.Parameters.Add(parUom);
                        command.Parameters.Add(parBlocked);
                        command.Parameters.Add(parDesc);

                        // Preparing once lets the same compiled statement run for every row in the
                        // loop.
                        command.Prepare();
                        foreach (Barcode barcode in barcodes)
                        {
                            // Items flagged Del are removed by barcode key rather than written.
                            // For example, the list [X with Del false, Y with Del true] upserts X
                            // and deletes Y.
                            if (barcode.Del)
                            {
                                Delete(barcode.Id, conn);
                            }
                            else
                            {
                                parId.Value = barcode.Id;
                                parItem.Value = barcode.It;
                                parVar.Value = barcode.Var;
                                parUom.Value = barcode.Uom;
                                parBlocked.Value = barcode.Blk;
                                parDesc.Value = barcode.Des;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    // The work is committed together only after the whole list has been processed.
                    // If an exception escapes earlier, disposing the uncommitted transaction rolls
                    // it back.
                    tr.Commit();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Builds a fresh command on the caller's open connection, which leaves Save's prepared
        /// insert and its bound parameters untouched. Deleting a barcode that is not present
        /// affects no rows.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand command = conn.CreateCommand())
            {
                command.CommandText = "delete from Barcode where BARCODE = @BARCODE";
                command.Parameters.Add(new SqliteParameter("@BARCODE", DbType.String) { Value = Id });
                command.ExecuteNonQuery();
            }
        }
    }
}
