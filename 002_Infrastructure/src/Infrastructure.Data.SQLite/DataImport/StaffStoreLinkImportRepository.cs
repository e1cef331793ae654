/*
 * Imports links between staff and stores into StaffStoreLink, each row holding a STOREID, a
 * STAFFID and a DEFAULTHOSPTYPE. Save applies a batch in one transaction with one prepared insert,
 * and sends items with Del set to Delete, which matches on the store and staff pair. DeleteAll
 * empties the table.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class StaffStoreLinkImportRepository
    {
        /// <summary>
        /// Replaces a conflicting row, so saving an existing link again only changes its
        /// DEFAULTHOSPTYPE.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO StaffStoreLink(
        STOREID,
        STAFFID,
        DEFAULTHOSPTYPE) 
VALUES( @STOREID,
        @STAFFID,
        @DEFAULTHOSPTYPE)
";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var deleteCommand = new SqliteCommand("delete from StaffStoreLink", conn))
                {
                    deleteCommand.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<StaffStoreLink> staffStoreLinks)
        {
            // Null or empty input is a no-op and opens no connection.
            if (staffStoreLinks == null || staffStoreLinks.Count == 0)
                return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // The whole batch commits at once; an exception before Commit rolls it all back.
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        var paramStoreId = new SqliteParameter("@STOREID", System.Data.DbType.String);
                        var paramStaffId = new SqliteParameter("@STAFFID", System.Data.DbType.String);
                        var paramDefaultHospType = new SqliteParameter("@DEFAULTHOSPTYPE", System.Data.DbType.String);

                        command.Parameters.Add(paramStoreId);
                        command.Parameters.Add(paramStaffId);
                        command.Parameters.Add(paramDefaultHospType);

                        // Compiled once and reused for every inserted link.
                        command.Prepare();

                        // Processed in list order, so the last entry for a given store and staff
                        // pair decides whether that link remains.
                        foreach (StaffStoreLink item in staffStoreLinks)
                        {
                            if (item.Del)
                            {
                                // Only the link for this exact pair is removed; other links of the
                                // same staff member or store stay.
                                Delete(item.SId, item.StId, conn);
                            }
                            else
                            {
                                paramStoreId.Value = item.SId;
                                paramStaffId.Value = item.StId;
                                paramDefaultHospType.Value = item.DhT;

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
        /// Runs inside the caller's transaction because it uses the same connection; a missing pair
        /// deletes nothing.
        /// </summary>
        void Delete(string storeId, string staffId, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from StaffStoreLink where STOREID= @STOREID and STAFFID= @STAFFID";
                command.Parameters.Add("@STOREID", System.Data.DbType.String).Value = storeId;
                command.Parameters.Add("@STAFFID", System.Data.DbType.String).Value = staffId;
                command.ExecuteNonQuery();
            }
        }
    }
}
