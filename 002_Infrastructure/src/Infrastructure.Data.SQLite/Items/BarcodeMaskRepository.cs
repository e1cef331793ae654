/*
 * Loads every barcode mask with its segments from SQLite over one connection. Mask rows are read
 * one by one through BarcodeMaskFactory. For each mask, a second, parameterized command fetches
 * the segments whose Mask_Id equals that mask's Id and appends them to the mask's Segments list.
 * Any exception is rethrown as POSSQLException with the GetBarcodeMasks status code.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Barcodes;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items
{
    public class BarcodeMaskRepository : IBarcodeMaskRepository
    {
        private static readonly string getBarcodeMasks = @"Select * From BarcodeMaskTable";
        private static readonly string getBarcodeMaskSegmentsByMaskId = @"Select * From BarcodeMaskSegmentTable where Mask_Id = @MaskId";

        public List<BarcodeMask> GetAll()
        {
            var barcodeMasks = new List<BarcodeMask>();
            var factoryBarcodeMask = new BarcodeMaskFactory();

            try
            {
                using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                {
                    conn.Open();

                    using (var command = new SqliteCommand(getBarcodeMasks, conn))
                    using (var commandSegments = new SqliteCommand(getBarcodeMaskSegmentsByMaskId, conn))
                    {
                        // The parameter is created once and reused, and only its value changes for
                        // each mask row.
                        commandSegments.Parameters.Add("MaskId", System.Data.DbType.Int32);

                        var reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            var barcodeMask = factoryBarcodeMask.BuildMaskEntity(reader);
                            barcodeMasks.Add(barcodeMask);

                            // A mask whose Id fell back to 0 queries segments with Mask_Id = 0.
                            commandSegments.Parameters[0].Value = barcodeMask.Id;
                            // This segment reader runs while the mask reader is still open on the
                            // same connection, and it is closed before the next mask's query.
                            var readerSegments = commandSegments.ExecuteReader();

                            while (readerSegments.Read())
                            {
                                barcodeMask.Segments.Add(factoryBarcodeMask.BuildMaskSegmentEntity(readerSegments));
                            }

                            readerSegments.Close();
                        }

                        reader.Close();
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetBarcodeMasks, ex);
            }

            return barcodeMasks;
        }
    }
}
