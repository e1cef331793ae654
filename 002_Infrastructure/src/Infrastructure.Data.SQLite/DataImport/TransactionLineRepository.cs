/*
 * Reads and deletes item lines stored in TRANSLINE. Each row's ID is the owning transaction's id,
 * and rows are told apart by LINENO. ReplicateTransactionLines collects all lines for one id into
 * ReplicateTransactionLine objects via ReaderToTransactionLine. Delete removes all lines for an
 * id, and DeleteAll empties the table; every method uses its own short-lived connection.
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
    public class TransactionLineRepository
    {
        public List<ReplicateTransactionLine> ReplicateTransactionLines(string id)
        {
            try
            {
                var retTranLines = new List<ReplicateTransactionLine>();

                var sql = @"SELECT * FROM TRANSLINE WHERE ID = @ID ";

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
        /// Maps one row by column name, so column order in the table does not matter, but each
        /// named column must exist or the indexer throws.
        /// </summary>
        private ReplicateTransactionLine ReaderToTransactionLine(DbDataReader reader)
        {
            // MANUALPRICE is the only column checked before conversion. A NULL comes back as
            // DBNull, whose ToString() is an empty string, so MP becomes 0 instead of
            // Convert.ToDecimal throwing; a stored 12.5 gives 12.5 and a NULL gives 0. All other
            // columns must be non-null: direct casts throw InvalidCastException, and
            // Convert.ToDecimal or Convert.ToBoolean throw on DBNull. ISRETURNLINE stored as 0 or
            // 1 becomes false or true.
            return new ReplicateTransactionLine
            {
                Id = (string)reader["ID"],
                LNo = (int)reader["LINENO"],
                LT = (int)reader["LINETYPE"],
                Num = (string)reader["NUMBER"],
                Bc = (string)reader["BARCODE"],
                CC = (string)reader["CURRENCYCODE"],
                UI = (string)reader["UOMID"],
                NP = Convert.ToDecimal(reader["NETPRICE"]),
                Pr = Convert.ToDecimal(reader["PRICE"]),
                Qua = Convert.ToDecimal(reader["QUANTITY"]),
                DA = Convert.ToDecimal(reader["DISCOUNTAMOUNT"]),
                DP = Convert.ToDecimal(reader["DISCOUNTPERCENT"]),
                NA = Convert.ToDecimal(reader["NETAMOUNT"]),
                TA = Convert.ToDecimal(reader["TAXAMOUNT"]),
                TPC = (string)reader["TAXPRODUCTCODE"],
                Ccn = (string)reader["CARDORCUSTNO"],
                MDP = Convert.ToDecimal(reader["MANUALDISCOUNTPERCENT"]),
                MDA = Convert.ToDecimal(reader["MANUALDISCOUNTAMOUNT"]),
                DIL = (string)reader["DISCINFOLINE"],
                TDIL = (string)reader["TOTALDISCINFOLINE"],
                MP = reader["MANUALPRICE"].ToString() != "" ? Convert.ToDecimal(reader["MANUALPRICE"]) : 0,
				CF = Convert.ToDecimal(reader["CURRENCYFACTOR"]),
				VC = (string)reader["VARIANTCODE"],
                TBC = (string)reader["TAXBUSINESSCODE"],
                ES = (int)reader["ENTRYSTATUS_LOCAL"],
                IRL = Convert.ToBoolean(reader["ISRETURNLINE"]),
                EFTNo = (string)reader["EFTTRANSACTIONID"],
            };
        }

        /// <summary>
        /// Filters on ID only, so every line of that transaction is removed, not a single line.
        /// </summary>
        public void Delete(string Id)
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                using (var command = conn.CreateCommand())
                {
                    conn.Open();
                    command.CommandText = "delete from TRANSLINE where ID = @ID";
                    command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id ?? string.Empty });
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Removes all rows from TRANSLINE in one statement.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from TRANSLINE", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
