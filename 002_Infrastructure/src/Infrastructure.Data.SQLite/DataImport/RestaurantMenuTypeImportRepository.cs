/*
 * Imports restaurant menu type records into RESTAURANTMENUTYPE. Save applies a whole batch in one
 * transaction, reusing one prepared insert whose parameter values change per item, and sends items
 * with Del set to Delete on the same connection instead. DeleteAll empties the table.
 */
using Mono.Data.Sqlite;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class RestaurantMenuTypeImportRepository
    {
        /// <summary>
        /// A conflict on a unique or primary key replaces the existing row, so re-importing an item
        /// overwrites it.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO RESTAURANTMENUTYPE(
        STOREID,
        ORDERID,
        DESCRIPTION,
        CODEONPOS,
        CLEARMENUTYPE) 
VALUES( @STOREID,
        @ORDERID,
        @DESCRIPTION,
        @CODEONPOS,
        @CLEARMENUTYPE)
";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var deleteCommand = new SqliteCommand("delete from RESTAURANTMENUTYPE", conn))
                {
                    deleteCommand.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<RestaurantMenuType> restaurantMenuTypes)
        {
            // Null or empty input returns before any connection is opened.
            if (restaurantMenuTypes == null || restaurantMenuTypes.Count == 0)
                return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // Inserts and deletes of the batch commit together; if one throws, the transaction
                // is disposed without Commit and the batch rolls back.
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        // Parameters are created once and kept in locals so the loop only
                        // reassigns their values.
                        var paramStoreId = new SqliteParameter("@STOREID", System.Data.DbType.String);
                        var paramOrderId = new SqliteParameter("@ORDERID", System.Data.DbType.Int32);
                        var paramDesc = new SqliteParameter("@DESCRIPTION", System.Data.DbType.String);
                        var paramCodeOnPos = new SqliteParameter("@CODEONPOS", System.Data.DbType.String);
                        var paramClearMenuType = new SqliteParameter("@CLEARMENUTYPE", System.Data.DbType.Boolean);

                        command.Parameters.Add(paramStoreId);
                        command.Parameters.Add(paramOrderId);
                        command.Parameters.Add(paramDesc);
                        command.Parameters.Add(paramCodeOnPos);
                        command.Parameters.Add(paramClearMenuType);

                        // Compiles the statement once for all items.
                        command.Prepare();

                        // Items apply in list order, so for the same STOREID and ORDERID the later
                        // entry wins: an insert then a Del entry leaves no row, a Del entry then
                        // an insert leaves the inserted row.
                        foreach (RestaurantMenuType item in restaurantMenuTypes)
                        {
                            if (item.Del)
                            {
                                // SQLite transactions belong to the connection, so this delete on
                                // conn runs inside the open transaction.
                                Delete(item.SId, item.Ord, conn);
                            }
                            else
                            {
                                paramStoreId.Value = item.SId;
                                paramOrderId.Value = item.Ord;
                                paramDesc.Value = item.Des;
                                paramCodeOnPos.Value = item.Cp;
                                paramClearMenuType.Value = item.CmT;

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
        /// Removes rows matching both storeId and order; no match deletes nothing and raises no
        /// error.
        /// </summary>
        void Delete(string storeId, int order, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from RESTAURANTMENUTYPE where STOREID= @STOREID and ORDERID = @ORDERID ";
                command.Parameters.Add("@STOREID", System.Data.DbType.String).Value = storeId;
                command.Parameters.Add("@ORDERID", System.Data.DbType.Int32).Value = order;
                command.ExecuteNonQuery();
            }
        }
    }
}
