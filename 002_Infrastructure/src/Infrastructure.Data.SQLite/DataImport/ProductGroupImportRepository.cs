using Mono.Data.Sqlite;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    /// <summary>
    /// Applies imported product groups to the local PRODUCTGROUP table. Each public call opens and
    /// closes its own connection.
    /// </summary>
    public class ProductGroupImportRepository
    {
        private string sqlInsert = @"
INSERT OR REPLACE INTO PRODUCTGROUP(ID,DESCRIPTION ,ITEMCATEGORYID) 
VALUES(@ID,@DESCRIPTION,@ITEMCATEGORYID)
";

        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var deleteCommand = new SqliteCommand("delete from ProductGroup", conn))
                {
                    deleteCommand.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        public void Save(List<ProductGroup> items)
        {
            // Null or empty input returns before any connection is opened.
            if (items == null || items.Count == 0)
                return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // All upserts and deletes of one batch commit together. If any statement throws,
                // the transaction is disposed uncommitted and rolled back, so nothing from the
                // batch is kept.
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        var paramId = new SqliteParameter("@ID", System.Data.DbType.String);
                        var paramDesc = new SqliteParameter("@DESCRIPTION", System.Data.DbType.String);
                        var paramIcId = new SqliteParameter("@ITEMCATEGORYID", System.Data.DbType.String);

                        command.Parameters.Add(paramId);
                        command.Parameters.Add(paramDesc);
                        command.Parameters.Add(paramIcId);

                        // Parameters are bound once and only their values change per item, so the
                        // prepared statement is reused for every row.
                        command.Prepare();

                        foreach (var item in items)
                        {
                            // Items are applied in list order, so if the same Id appears twice the
                            // later entry decides whether the row survives.
                            if (item.Del)
                            {
                                Delete(item.Id, conn);
                            }
                            else
                            {
                                paramId.Value = item.Id;
                                paramDesc.Value = item.Des;
                                paramIcId.Value = item.ICId;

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
        /// Runs on the caller's already open connection instead of opening one.
        /// </summary>
        void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from ProductGroup where ID = @ID";
                command.Parameters.Add("@ID", System.Data.DbType.String).Value = Id;
                command.ExecuteNonQuery();
            }
        }
    }
}
