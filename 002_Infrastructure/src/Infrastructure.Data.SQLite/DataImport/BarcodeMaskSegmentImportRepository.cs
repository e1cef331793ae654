/*
 * Loads barcode mask segments into BARCODEMASKSEGMENTTABLE of the local SQLite database. Each row
 * carries its own ID plus MASK_ID linking it to a mask, along with NUMBER, LENGTH, TYPE, DECIMALS
 * and CHAR values. Save prepares one upsert inside a transaction and walks the list. It deletes
 * segments flagged Del by their ID and upserts the rest. DeleteAll wipes the table on its own
 * connection, and the two methods share nothing but the SQL text and the database.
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
    public class BarcodeMaskSegmentImportRepository
    {
        /// <summary>
        /// On a unique-key clash SQLite removes the old row and inserts this one. Re-sending
        /// segment 5 with a new LENGTH therefore leaves a single segment 5 holding the new length.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO BARCODEMASKSEGMENTTABLE(ID, MASK_ID, NUMBER, LENGTH, TYPE, DECIMALS, CHAR) 
VALUES(@ID, @MASK_ID, @NUMBER, @LENGTH, @TYPE, @DECIMALS, @CHAR)
";
        /// <summary>
        /// Removes every segment whatever its MASK_ID, in one statement outside any transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from BARCODEMASKSEGMENTTABLE", conn))
                {
                    command.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<BarcodeMaskSegment> barcodeMaskSegments)
        {
            // Nothing to do for a null or empty list, so it returns before connecting.
            if (barcodeMaskSegments == null || barcodeMaskSegments.Count == 0)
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
                        // Binding the command to the transaction keeps every upsert in this batch
                        // under the single commit.
                        command.Transaction = tr;

                        // Six of the seven parameters are Int32 and only CHAR is bound as a
                        // string. Each object is reused for every segment, with only its Value
                        // reassigned.
                        SqliteParameter parId = new SqliteParameter("@ID", DbType.Int32);
                        SqliteParameter parMaskId = new SqliteParameter("@MASK_ID", DbType.Int32);
                        SqliteParameter parNumber = new SqliteParameter("@NUMBER", DbType.Int32);
                        SqliteParameter parLength = new SqliteParameter("@LENGTH", DbType.Int32);
                        SqliteParameter parType = new SqliteParameter("@TYPE", DbType.Int32);
                        SqliteParameter parDecimals = new SqliteParameter("@DECIMALS", DbType.Int32);
                        SqliteParameter parChar = new SqliteParameter("@CHAR", DbType.String);

                        command.Parameters.Add(parId);
                        command.Parameters.Add(parMaskId);
                        command.Parameters.Add(parNumber);
                        command.Parameters.Add(parLength);
                        command.Parameters.Add(parType);
                        command.Parameters.Add(parDecimals);
                        command.Parameters.Add(parChar);

                        command.Prepare();

                        // Segments are applied in list order. A Del entry goes through Delete by
                        // segment ID and removes only that one segment, not its siblings that
                        // share the same MASK_ID.
                        foreach (BarcodeMaskSegment barcodeMaskSegment in barcodeMaskSegments)
                        {
                            if (barcodeMaskSegment.Del)
                            {
                                Delete(barcodeMaskSegment.Id, conn);
                            }
                            else
                            {
                                parId.Value = barcodeMaskSegment.Id;
                                parMaskId.Value = barcodeMaskSegment.MaskId;
                                parNumber.Value = barcodeMaskSegment.Number;
                                parLength.Value = barcodeMaskSegment.Length;
                                // The segment's SegmentType property feeds the TYPE column.
                                parType.Value = barcodeMaskSegment.SegmentType;
                                parDecimals.Value = barcodeMaskSegment.Decimals;
                                parChar.Value = barcodeMaskSegment.Char;

                                command.ExecuteNonQuery();
                            }
                        }
                        // Everything is committed at once after the loop. If an exception is
                        // thrown first, the transaction is disposed uncommitted and rolled back.
                        tr.Commit();
                    }
                } //Dispoing transaction

                conn.Close();
            }
        }

        /// <summary>
        /// Uses a separate command on the already open connection, so Save's prepared insert and
        /// its parameters stay intact. A missing ID deletes no rows.
        /// </summary>
        private void Delete(int Id, SqliteConnection conn)
        {
            using (SqliteCommand command = conn.CreateCommand())
            {
                command.CommandText = "delete from BARCODEMASKSEGMENTTABLE where ID = @ID";
                command.Parameters.Add(new SqliteParameter("@ID", DbType.Int32) { Value = Id });
                command.ExecuteNonQuery();
            }
        }
    }
}
