/*
 * Reads and removes locally stored transaction headers in the TRANS table. ReplicateTrans returns
 * every row with ISDELETED=0, ordered by TRANSDATE, and ReaderToTransaction maps each row into a
 * ReplicateTransaction. Delete removes one header by ID and DeleteAll removes them all; both run
 * statements only against TRANS, so line, discount-line and tender-line rows are handled through
 * their own repositories.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TransRepository
    {
        public List<ReplicateTransaction> ReplicateTrans()
        {
            try
            {
                var receipts = new List<ReplicateTransaction>();

                const string sql = @"SELECT * FROM TRANS WHERE ISDELETED=0 ORDER BY TRANSDATE";

                using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    conn.Open();

                    // Every row is read into the list before the reader and connection are
                    // disposed, so the returned list does not depend on an open connection.
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
							receipts.Add(ReaderToTransaction(reader));
                        }
                    }
                }
                return receipts;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A null Id is bound as an empty string. The connection is opened inside the command's
        /// using block, before the command executes.
        /// </summary>
        public void Delete(string Id)
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                using (var command = conn.CreateCommand())
                {
                    conn.Open();
                    command.CommandText = "delete from Trans where ID = @ID";
                    command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id ?? string.Empty });
                    command.ExecuteNonQuery();
                }
                conn.Close();
            }            
        }

        /// <summary>
        /// The direct (string) and (int) casts need the column to come back as exactly that type. A
        /// NULL arrives as DBNull and makes these casts throw InvalidCastException. Numeric and
        /// flag columns go through Convert instead, which lets ISCONCLUDED stored as 0 or 1 become
        /// false or true.
        /// </summary>
        private ReplicateTransaction ReaderToTransaction(DbDataReader reader)
        {
			var tran = new ReplicateTransaction();
			tran.Id = (string)reader["ID"];
			tran.TNo = (int)reader["TRANSACTIONNO"];
			tran.SId = (string)reader["STOREID"];
			tran.TId = (string)reader["TERMINALID"];
			tran.TT = (int)reader["TRANSACTIONTYPE"];
			tran.StaId = (string)reader["STAFFID"];
			tran.RNo = (string)reader["RECEIPTNO"];

			var sDate = (string)reader["TRANSDATE"];
			// An empty TRANSDATE leaves Da at its default value. A non-empty one is parsed with
			// the invariant culture, so the result does not depend on the device locale, and text
			// that cannot be parsed throws FormatException.
			if (!string.IsNullOrEmpty(sDate))
			{
				tran.Da = Convert.ToDateTime(sDate, CultureInfo.InvariantCulture);
			}

			tran.CC = (string)reader["CURRENCYCODE"];
			tran.CF = Convert.ToDouble(reader["CURRENCYFACTOR"]);
			tran.BTC = (string)reader["BUSINESSTAXCODE"];
			tran.PGC = (string)reader["PRICEGROUPCODE"];
			tran.CId = (string)reader["CUSTOMERID"];
			tran.CDG = (string)reader["CUSTDISCGROUP"];
			tran.MCN = (string)reader["MEMBERCARDNO"];
			tran.MPGC = (string)reader["MEMBERPRICEGROUPCODE"];
			tran.MTDP = Convert.ToDecimal(reader["MANUALTOTALDISCPERCENT"]);
			tran.MTA = Convert.ToDecimal(reader["MANUALTOTALDISCAMOUNT"]);
            tran.IC = Convert.ToBoolean(reader["ISCONCLUDED"]);

            return tran;
        }

        /// <summary>
        /// Removes every row of TRANS, including rows with ISDELETED set, which ReplicateTrans
        /// skips.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from Trans", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
