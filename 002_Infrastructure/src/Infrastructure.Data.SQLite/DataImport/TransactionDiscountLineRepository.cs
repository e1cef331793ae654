/*
 * Reads and deletes discount lines stored in TRANSDISCOUNTLINE. The ID column holds the owning
 * transaction's id, so several rows can share one ID and are told apart by LINENO.
 * ReplicateTransactionDiscountLines returns all rows for one id, each mapped by
 * ReaderToTransactionLine. Delete removes all rows for one id, and DeleteAll clears the table.
 */
using System;
using System.Data;
using System.Data.Common;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TransactionDiscountLineRepository
    {
        public List<ReplicateTransactionDiscountLine> ReplicateTransactionDiscountLines(string id)
        {
            try
            {
                var retTranLines = new List<ReplicateTransactionDiscountLine>();

                var sql = @"SELECT * FROM TRANSDISCOUNTLINE WHERE ID = @ID ";

                using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    // A null id is bound as an empty string, so the query still runs and returns
                    // only rows whose ID equals that value.
                    command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = id ?? string.Empty });
                    conn.Open();

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            retTranLines.Add(ReaderToTransactionLine(reader));
                        }
                    }
                }
                return retTranLines;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The string and int fields use direct casts, so a NULL in any of those columns throws
        /// InvalidCastException. DISCOUNTPERCENT and DISCOUNTAMOUNT go through Convert.ToDecimal,
        /// which accepts integer or real storage but also throws on NULL.
        /// </summary>
        private ReplicateTransactionDiscountLine ReaderToTransactionLine(DbDataReader reader)
        {
            return new ReplicateTransactionDiscountLine
            {
                Id = (string)reader["ID"],
                LNo = (int)reader["LINENO"],
                No = (int)reader["NO"],
                PD = (int)reader["PERIODICDISCTYPE"],
                des = (string)reader["DESCRIPTION"],
                dt = (int)reader["DISCOUNTTYPE"],
                PDG = (string)reader["PERIODICDISCGROUP"],
                DP = Convert.ToDecimal(reader["DISCOUNTPERCENT"]),
                DA = Convert.ToDecimal(reader["DISCOUNTAMOUNT"]),
             };
        }

        /// <summary>
        /// The filter is on ID alone, not LINENO, so this removes every discount line belonging to
        /// that transaction id at once.
        /// </summary>
        public void Delete(string Id)
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                using (var command = conn.CreateCommand())
                {
                    conn.Open();
                    command.CommandText = "delete from TRANSDISCOUNTLINE where ID = @ID";
                    command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id ?? string.Empty });
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Clears the whole table with one statement on a fresh connection.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from TRANSDISCOUNTLINE", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
