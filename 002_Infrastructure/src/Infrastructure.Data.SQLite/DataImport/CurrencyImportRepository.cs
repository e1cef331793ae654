/*
 * Imports currency master data into the CURRENCY table of the local SQLite database. Each row
 * holds a code, a description, two round-off settings (each split into a type column and a value
 * column), a symbol, and prefix and suffix text. Save works within one transaction and prepares a
 * single nine-parameter upsert. For each currency in list order, it deletes the currency by code
 * when Del is set, or otherwise binds its fields and executes the upsert. DeleteAll removes every
 * currency on its own connection, and neither method reads or writes CURRENCYEXCHRATE.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class CurrencyImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE resolves a unique-key conflict by replacing the old row. Re-importing
        /// an existing code therefore overwrites all nine columns with the new values.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO CURRENCY(CURRENCYCODE,DESCRIPTION,        
        ROUNDOFFTYPESALES,
        ROUNDOFFSALES,
        ROUNDOFFTYPEAMOUNT,
        ROUNDOFFAMOUNT,
        SYMBOL,
        CURRENCYPREFIX,
        CURRENCYSUFFIX)Values(
  @CURRENCYCODE,
        @DESCRIPTION,        
        @ROUNDOFFTYPESALES,
        @ROUNDOFFSALES,
        @ROUNDOFFTYPEAMOUNT,
        @ROUNDOFFAMOUNT,
        @SYMBOL,
        @CURRENCYPREFIX,
        @CURRENCYSUFFIX)";
        /// <summary>
        /// Clears the whole CURRENCY table in one statement, outside any transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand command = new SqliteCommand("delete from Currency", conn))
                {
                    command.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        public void Save(List<Currency> currencies)
        {
            // A null or empty list is ignored before any connection is made.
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
                        SqliteParameter parDescription = new SqliteParameter("@DESCRIPTION", DbType.String);
                        // Round-off types are declared as Int32 parameters and round-off values as
                        // Double, so a sales round-off of 0.05 is bound as a floating-point
                        // number.
                        SqliteParameter parRoundoffTypeSales = new SqliteParameter("@ROUNDOFFTYPESALES", DbType.Int32);
                        SqliteParameter parRoundoffSales = new SqliteParameter("@ROUNDOFFSALES", DbType.Double);
                        SqliteParameter parRoundoffTypeAmount = new SqliteParameter("@ROUNDOFFTYPEAMOUNT", DbType.Int32);
                        SqliteParameter parRoundoffAmount = new SqliteParameter("@ROUNDOFFAMOUNT", DbType.Double);
                        SqliteParameter parSymbol = new SqliteParameter("@SYMBOL", DbType.String);
                        SqliteParameter parCurrencyPrefix = new SqliteParameter("@CURRENCYPREFIX", DbType.String);
                        SqliteParameter parCurrencySuffix = new SqliteParameter("@CURRENCYSUFFIX", DbType.String);

                        command.Parameters.Add(parCurrencyCode);
                        command.Parameters.Add(parDescription);
                        command.Parameters.Add(parRoundoffTypeSales);
                        command.Parameters.Add(parRoundoffSales);
                        command.Parameters.Add(parRoundoffTypeAmount);
                        command.Parameters.Add(parRoundoffAmount);
                        command.Parameters.Add(parSymbol);
                        command.Parameters.Add(parCurrencyPrefix);
                        command.Parameters.Add(parCurrencySuffix);

                        // The statement is prepared once and re-executed for every currency, with
                        // only the parameter values changing between runs.
                        command.Prepare();
                        foreach (Currency currency in currencies)
                        {
                            // A Del entry removes the row for that code instead of writing it. For
                            // example, [EUR with Del false, USD with Del true] upserts EUR and
                            // deletes USD.
                            if (currency.Del)
                            {
                                Delete(currency.CC, conn);
                            }
                            else
                            {
                                parCurrencyCode.Value = currency.CC;
                                parDescription.Value = currency.Des;
                                // Values are assigned in a different order from the Add calls
                                // above. This works because each parameter object is set directly
                                // and bound to the SQL by name, not by position.
                                parRoundoffSales.Value = currency.RS;
                                parRoundoffTypeSales.Value = currency.RTS;
                                parRoundoffTypeAmount.Value = currency.RTA;
                                parRoundoffAmount.Value = currency.RA;
                                parSymbol.Value = currency.Sym;
                                parCurrencyPrefix.Value = currency.CP;
                                parCurrencySuffix.Value = currency.CS;

                                command.ExecuteNonQuery();
                            }
                        }
                        // The whole batch is committed here. If an exception is thrown earlier,
                        // the transaction is disposed without a commit and rolled back.
                        tr.Commit();
                    }
                } //Dispoing transaction

                conn.Close();
            }
        }

        /// <summary>
        /// Deletes by currency code with its own command on the open connection, which leaves the
        /// prepared insert untouched. It removes only the CURRENCY row, so exchange rates for that
        /// code remain in CURRENCYEXCHRATE.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand command = conn.CreateCommand())
            {
                command.CommandText = "delete from Currency where CurrencyCode = @CURRENCYCODE";
                command.Parameters.Add(new SqliteParameter("@CURRENCYCODE", DbType.String) { Value = Id });
                command.ExecuteNonQuery();
            }
        }
    }
}
