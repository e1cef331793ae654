/*
 * Loads barcode mask definitions into the BARCODEMASKTABLE table of the local SQLite database.
 * Save runs the whole list inside one transaction. It prepares a single upsert carrying the
 * integer mask ID and six other fields. For each mask it then either deletes the mask by ID when
 * Del is set or binds its seven fields and executes the upsert. DeleteAll clears the table on a
 * separate connection, and both methods build their connection from SqliteHelper's connection
 * string and close it before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DordaVia.Contracts.Data.Inventory.Replication;
using Mono.Data.Sqlite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class BarcodeMaskImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE swaps any existing row that conflicts on a unique key for the incoming
        /// values, so a mask sent twice ends up as one row holding the latest data.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO BARCODEMASKTABLE(ID, MASK, DESCRIPTION, TYPE, PREFIX, SYMBOLOGY, NUMBER_SERIES) 
VALUES(@ID, @MASK, @DESCRIPTION, @TYPE, @PREFIX, @SYMBOLOGY, @NUMBER_SERIES)
";
        /// <summary>
        /// Clears every mask in one statement. It only deletes from BARCODEMASKTABLE and leaves
        /// BARCODEMASKSEGMENTTABLE as it is.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from BARCODEMASKTABLE", conn))
                {
                    command.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<BarcodeMask> barcodeMasks)
        {
            // A null or empty list is a no-op, and no connection is opened.
            if (barcodeMasks == null || barcodeMasks.Count == 0)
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
                        // Attaching the command to the transaction ties every upsert in the loop
                        // to the single commit below.
                        command.Transaction = tr;

                        // ID, TYPE and SYMBOLOGY are declared as Int32 parameters and the other
                        // four as strings, so the values assigned in the loop must fit those
                        // types.
                        SqliteParameter parBarcodeMaskId = new SqliteParameter("@ID", DbType.Int32);
                        SqliteParameter parMask = new SqliteParameter("@MASK", DbType.String);
                        SqliteParameter parDescription = new SqliteParameter("@DESCRIPTION", DbType.String);
                        SqliteParameter parMaskType = new SqliteParameter("@TYPE", DbType.Int32);
                        SqliteParameter parPrefix = new SqliteParameter("@PREFIX", DbType.String);
                        SqliteParameter parSymbology = new SqliteParameter("@SYMBOLOGY", DbType.Int32);
                        SqliteParameter parNumberSeries = new SqliteParameter("@NUMBER_SERIES", DbType.String);

                        command.Parameters.Add(parBarcodeMaskId);
                        command.Parameters.Add(parMask);
                        command.Parameters.Add(parDescription);
                        command.Parameters.Add(parMaskType);
                        command.Parameters.Add(parPrefix);
                        command.Parameters.Add(parSymbology);
                        command.Parameters.Add(parNumberSeries);

                        command.Prepare();

                        // Masks are handled strictly in list order. If the same ID appears first
                        // with Del set and later without it, the later upsert recreates the row.
                        foreach (BarcodeMask barcodeMask in barcodeMasks)
                        {
                            if (barcodeMask.Del)
                            {
                                Delete(barcodeMask.Id, conn);
                            }
                            else
                            {
                                parBarcodeMaskId.Value = barcodeMask.Id;
                                parMask.Value = barcodeMask.Mask;
                                parDescription.Value = barcodeMask.Description;
                                parMaskType.Value = barcodeMask.MaskType;
                                parPrefix.Value = barcodeMask.Prefix;
                                parSymbology.Value = barcodeMask.Symbology;
                                parNumberSeries.Value = barcodeMask.NumberSeries;


                                command.ExecuteNonQuery();
                            }
                        }

                        // Commit sits inside the command's using block, so it runs before the
                        // command is disposed. An exception before this point leaves the
                        // transaction uncommitted, and it is rolled back on disposal.
                        tr.Commit();
                    }
                } //Dispoing transaction

                conn.Close();
            }
        }

        /// <summary>
        /// Deletes one mask by ID using its own command on the same open connection, so the
        /// prepared insert keeps its parameters. An ID with no matching row simply deletes nothing.
        /// </summary>
        private void Delete(int Id, SqliteConnection conn)
        {
            using (SqliteCommand command = conn.CreateCommand())
            {
                command.CommandText = "delete from BARCODEMASKTABLE where ID = @ID";
                command.Parameters.Add(new SqliteParameter("@ID", DbType.Int32) { Value = Id });
                command.ExecuteNonQuery();
            }
        }
    }
}
