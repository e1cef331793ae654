/*
 * Imports currency exchange rates into the CURRENCYEXCHRATE table of the local SQLite database.
 * Each row holds a currency code, a starting date and a CURRENCYFACTOR. Save upserts the entries
 * inside one transaction, or deletes them when they are flagged Del. DeleteAll clears the table on
 * a separate connection.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class CurrencyExchRateImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE lets a re-sent rate overwrite the existing row it collides with on a
        /// unique key instead of raising a constraint error.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO CURRENCYEXCHRATE(
        CURRENCYCODE,
        STARTINGDATE,        
        CURRENCYFACTOR)
VALUES(
        @CURRENCYCODE,
        @STARTINGDATE,        
        @CURRENCYFACTOR)";
        /// <summary>
        /// Removes every exchange rate for every currency in one statement.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from CURRENCYEXCHRATE", conn))
                {
                    command.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<CurrencyExchRate> currencies)
        {
            // A null or empty list returns immediately without opening a connection.
            if (currencies == null || currencies.Count == 0)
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
                        SqliteParameter parCurrencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        // STARTINGDATE uses DbType.DateTime here and in Delete, so the insert and
                        // the delete's WHERE clause bind the date with the same parameter type.
                        SqliteParameter parStartingDate = new SqliteParameter("@STARTINGDATE", DbType.DateTime);
                        SqliteParameter parCurrencyFactors = new SqliteParameter("@CURRENCYFACTOR", DbType.Double);

                        command.Parameters.Add(parCurrencyCode);
                        command.Parameters.Add(parStartingDate);
                        command.Parameters.Add(parCurrencyFactors);

                        command.Prepare();
                        foreach (CurrencyExchRate currency in currencies)
                        {
                            // Delete matches on currency code and starting date together. With
                            // rates for one currency at two starting dates, deleting one leaves
                            // the other row in place.
                            if (currency.Del)
                            {
                                Delete(currency.CC, currency.SD, conn);
                            }
                            else
                            {
                                parCurrencyCode.Value = currency.CC;
                                parStartingDate.Value = currency.SD;
                                parCurrencyFactors.Value = currency.CF;
                                command.ExecuteNonQuery();
                            }
                        }
                        // Inserts and deletes become visible together at this commit. An exception
                        // before it leaves the transaction to be rolled back on disposal.
                        tr.Commit();
                    }
                } //Dispoing transaction

                conn.Close();
            }
        }

        /// <summary>
        /// Runs on its own command over the open connection, so the prepared insert's parameters
        /// are not disturbed. A code and date pair with no row deletes nothing.
        /// </summary>
        private void Delete(string Id, DateTime startingDate, SqliteConnection conn)
        {
            using (SqliteCommand command = conn.CreateCommand())
            {
                command.CommandText = "delete from CURRENCYEXCHRATE where CurrencyCode = @CURRENCYCODE and StartingDate = @STARTINGDATE";
                command.Parameters.Add(new SqliteParameter("@CURRENCYCODE", DbType.String) { Value = Id });
                command.Parameters.Add(new SqliteParameter("@STARTINGDATE", DbType.DateTime) { Value = startingDate });
                command.ExecuteNonQuery();
            }
        }
    }
}
