/*
 * Keeps the local HospType table in step with imported hospitality-type settings per store. Each
 * row is keyed by STORENO and HOSPITALITYTYPE, and it holds a description, a sequence, the
 * ACTIONSETID and COLORSETID it uses, and a set of cover, guest and menu-type options. Save
 * upserts every entry through one prepared twelve-parameter command inside a transaction. Entries
 * flagged Del go to Delete, which matches on store and type together. DeleteAll empties the table
 * on a separate connection and belongs before Save when the whole table is reloaded.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospTypeImportRepository
    {
        /// <summary>
        /// Twelve placeholders, one per column. Each one needs a parameter of the same name added
        /// in Save, or the statement cannot bind it. OR REPLACE overwrites an existing row whose
        /// key clashes with the incoming one.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO HospType(
        STORENO,
        HOSPITALITYTYPE,
        DESCRIPTION,
        SEQUENCE,
        ACTIONSETID,
        COLORSETID,    
        REQUESTCOVER,    
        COVEREXCEEDSCAPACITY,
        MAXGUESTSPERTABLE,
        CHANGINGITEMSAFTERBILLPRINT,
        USEDEFAULTMENUTYPE,
		DISPLAYMENUTYPEPRINTINGONSAVE) 
VALUES( @STORENO,
        @HOSPITALITYTYPE,
        @DESCRIPTION,
        @SEQUENCE,
        @ACTIONSETID,
        @COLORSETID,
        @REQUESTCOVER,       
        @COVEREXCEEDSCAPACITY,
        @MAXGUESTSPERTABLE,
        @CHANGINGITEMSAFTERBILLPRINT,
        @USEDEFAULTMENUTYPE,
		@DISPLAYMENUTYPEPRINTINGONSAVE)
";
        /// <summary>
        /// Deletes every hospitality type for every store in one statement, outside any
        /// transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from HospType", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<HospType> hospTypes)
        {
            // Returns without opening a connection when the list is null or empty.
            if (hospTypes == null || hospTypes.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // All twelve parameter objects are created once and kept in locals, so the
                        // loop can reassign their Value for each entry without rebuilding the
                        // command.
                        var paramStoreId = new SqliteParameter("@STORENO", System.Data.DbType.String);
                        var paramHospType = new SqliteParameter("@HOSPITALITYTYPE", System.Data.DbType.String);
                        var paramDescription = new SqliteParameter("@DESCRIPTION", System.Data.DbType.String);
                        var paramSequence = new SqliteParameter("@SEQUENCE", System.Data.DbType.Int32);
                        var paramActionSetId = new SqliteParameter("@ACTIONSETID", System.Data.DbType.String);
                        var paramColorSetId = new SqliteParameter("@COLORSETID", System.Data.DbType.String);
                        var paramRequestCover = new SqliteParameter("@REQUESTCOVER", System.Data.DbType.Int16);
                        var paramCoverExceedsCapacity = new SqliteParameter("@COVEREXCEEDSCAPACITY", System.Data.DbType.Int32);
                        var paramMaxGuestsPerTable = new SqliteParameter("@MAXGUESTSPERTABLE", System.Data.DbType.Int32);
                        var paramChangingItemsAfterBillPrint = new SqliteParameter("@CHANGINGITEMSAFTERBILLPRINT", System.Data.DbType.Int32);
                        var paramUseDefaultMenuType = new SqliteParameter("@USEDEFAULTMENUTYPE", System.Data.DbType.Int16);
                        var paramDisplayMenuTypeOnSave = new SqliteParameter("@DISPLAYMENUTYPEPRINTINGONSAVE", System.Data.DbType.Int16);

                        cmd.Parameters.Add(paramStoreId);
                        cmd.Parameters.Add(paramHospType);
                        cmd.Parameters.Add(paramDescription);
                        cmd.Parameters.Add(paramSequence);
                        cmd.Parameters.Add(paramActionSetId);
                        cmd.Parameters.Add(paramColorSetId);
                        cmd.Parameters.Add(paramRequestCover);
                        cmd.Parameters.Add(paramCoverExceedsCapacity);
                        cmd.Parameters.Add(paramMaxGuestsPerTable);
                        cmd.Parameters.Add(paramChangingItemsAfterBillPrint);
                        cmd.Parameters.Add(paramUseDefaultMenuType);
                        cmd.Parameters.Add(paramDisplayMenuTypeOnSave);
                     
                        // Prepared once after every parameter is attached, so the loop only
                        // rebinds values and executes.
                        cmd.Prepare();

                        foreach (var item in hospTypes)
                        {
                            // A flagged entry is deleted by SId and HT together. For example,
                            // store "1" type "X" is removed while store "2" type "X" stays, and
                            // none of the entry's other fields are read.
                            if (item.Del)
                            {
                                Delete(item.SId, item.HT, conn);
                                continue;
                            }

                            // Each field is copied to its parameter before ExecuteNonQuery. Every
                            // entry overwrites all twelve values, so nothing from the previous
                            // entry carries over.
                            paramStoreId.Value = item.SId;
                            paramHospType.Value = item.HT;
                            paramDescription.Value = item.Des;
                            paramSequence.Value = item.Sq;
                            paramActionSetId.Value = item.AId;
                            paramColorSetId.Value = item.CId;
                            paramRequestCover.Value = item.Rc;
                            paramCoverExceedsCapacity.Value = item.CeC;
                            paramMaxGuestsPerTable.Value = item.MgT;
                            paramChangingItemsAfterBillPrint.Value = item.CIP;
                            paramUseDefaultMenuType.Value = item.UDM;
                            paramDisplayMenuTypeOnSave.Value = item.DMP;

                            cmd.ExecuteNonQuery();
                        }

                        // The commit comes after the final entry; if any statement throws, the
                        // transaction is disposed uncommitted and everything it holds is rolled
                        // back.
                        transaction.Commit();
                    }
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Deletes the one row whose STORENO and HOSPITALITYTYPE both match. It runs on the
        /// connection Save opened, and a pair with no row deletes nothing.
        /// </summary>
        private void Delete(string storeId, string hospType, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from HospType where STORENO = @STORENO and HOSPITALITYTYPE = @HOSPITALITYTYPE";
                cmd.Parameters.Add(new SqliteParameter("@STORENO", storeId));
                cmd.Parameters.Add(new SqliteParameter("@HOSPITALITYTYPE", hospType));
                cmd.ExecuteNonQuery();
            }
        }
    }
}
