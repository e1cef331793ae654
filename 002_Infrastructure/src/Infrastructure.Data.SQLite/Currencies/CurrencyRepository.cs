/*
 * Reads currencies, currency exchange rates and store tender-type currencies from the local SQLite
 * database and turns each row into a domain object. Every repository method opens its own
 * connection through SqliteHelper, runs a fixed query and hands the positioned reader to
 * CurrencyFactory. It then closes the reader, the command and the connection, in that order,
 * before returning. A lookup by currency code that finds no row returns an "Unknown" special-case
 * object rather than null. The list lookup returns an empty list when there are no rows.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Currencies.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies
{
    /// <summary>
    /// Maps the row the reader is currently on into one domain object. No Build method calls Read,
    /// so the caller must advance the reader to a row first.
    /// </summary>
    internal class CurrencyFactory
    {
        /// <summary>
        /// Column names used to look values up in result rows by name, so the order of columns in
        /// the table does not matter.
        /// </summary>
        internal static class FieldNames
        {
            public const string CurrencyCode = "CURRENCYCODE";
            public const string Description = "DESCRIPTION";
            public const string RoundOffTypeSales = "ROUNDOFFTYPESALES";
            public const string RoundOffSales = "ROUNDOFFSALES";
            public const string RoundOffTypeAmount = "ROUNDOFFTYPEAMOUNT";
            public const string RoundOffAmount = "ROUNDOFFAMOUNT";
            public const string Symbol = "SYMBOL";
            public const string CurrencyPrefix = "CURRENCYPREFIX";
            public const string CurrencySuffix = "CURRENCYSUFFIX";
            public const string IsDeleted = "ISDELETED";

            public const string StartingDate = "STARTINGDATE";
            public const string CurrencyFactor = "CURRENCYFACTOR";

            public const string StoreId = "STOREID";
            public const string TenderTypeId = "TENDERTYPEID";
        }

        public Currency BuildEntity(System.Data.IDataReader reader)
        {
            // Text columns go through ToString, so a NULL arrives as DBNull and becomes an empty
            // string. The rounding-type integers are cast straight to CurrencyRoundingMethod, so a
            // stored 7 becomes enum value 7 even if no member has that value.
            return new Currency(reader[FieldNames.CurrencyCode].ToString())
                {
                    Description = reader[FieldNames.Description].ToString(),
                    RoundOffTypeSales = (CurrencyRoundingMethod)reader.GetInt32(reader.GetOrdinal(FieldNames.RoundOffTypeSales)),
                    RoundOffSales = reader.GetDecimal(reader.GetOrdinal(FieldNames.RoundOffSales)),
                    RoundOffTypeAmount = (CurrencyRoundingMethod)reader.GetInt32(reader.GetOrdinal(FieldNames.RoundOffTypeAmount)),
                    RoundOffAmount = reader.GetDecimal(reader.GetOrdinal(FieldNames.RoundOffAmount)),
                    CurrencySymbol = reader[FieldNames.Symbol].ToString(),
                    CurrencyPrefix = reader[FieldNames.CurrencyPrefix].ToString(),
                    CurrencySuffix = reader[FieldNames.CurrencySuffix].ToString(),
                };
        }

        public CurrencyExchRate BuildEntityExchRate(System.Data.IDataReader reader)
        {
            // Only the code, starting date and factor are read; the typed getters require those
            // two columns to hold a date and a decimal.
            return new CurrencyExchRate(reader[FieldNames.CurrencyCode].ToString())
            {
                StartingDate = reader.GetDateTime(reader.GetOrdinal(FieldNames.StartingDate)),
                CurrencyFactor = reader.GetDecimal(reader.GetOrdinal(FieldNames.CurrencyFactor))
            };
        }

        public StoreTenderTypeCurrency BuildEntityStoreTenderTypeCurrency(System.Data.IDataReader reader)
        {
            // Store, tender type and description are all read as text, so NULLs become empty
            // strings.
            return new StoreTenderTypeCurrency(reader[FieldNames.CurrencyCode].ToString())
            {
                StoreId = reader[FieldNames.StoreId].ToString(),
                TenderTypeId = reader[FieldNames.TenderTypeId].ToString(),
                Description = reader[FieldNames.Description].ToString(),
                
            };
        }
    }

    public class CurrencyRepository : ICurrencyRepository
    {
        /// <summary>
        /// All columns are selected; the factory picks the ones it needs by name and ignores the
        /// rest.
        /// </summary>
        private static readonly string getCurrencyCommandText =
            "Select * From Currency where CurrencyCode=@Id";
        private static readonly string getCurrencyExchRateCommandText =
            "Select * From CURRENCYEXCHRATE where CurrencyCode=@Id";
        private static readonly string getStoreTenderTypeCurrenciesCommandText =
            "Select * From STORETENDERTYPECURRENCY Order by Description";


        /// <summary>
        /// Returns UnknownCurrency("Unknown") when no row matches the code and never returns null.
        /// Only the first matching row is used, and any database exception reaches the caller
        /// unchanged.
        /// </summary>
        public Currency GetCurrency(string currencyCode)
        {
            var factory = new CurrencyFactory();
            Currency currency = new UnknownCurrency("Unknown");

            try
            {
                var conn = SqliteHelper.DatabaseConnection();

                var cmd = new Mono.Data.Sqlite.SqliteCommand(getCurrencyCommandText, conn);
                cmd.Parameters.Add("@Id", System.Data.DbType.String).Value = currencyCode;
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    currency = factory.BuildEntity(rdr);
                }
                // The reader is closed before its command is disposed and before the connection it
                // reads from is closed.
                rdr.Close();
                cmd.Dispose();
                SqliteHelper.CloseDBConnection(conn);

                return currency;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Works the same way as GetCurrency. Only the first row read for the code is mapped, and
        /// UnknownCurrencyExchRate("Unknown") stands in when there are none.
        /// </summary>
        public CurrencyExchRate GetCurrencyExchRate(string currencyCode)
        {
            var factory = new CurrencyFactory();
            CurrencyExchRate exchRate = new UnknownCurrencyExchRate("Unknown");

            try
            {
                var conn = SqliteHelper.DatabaseConnection();

                var cmd = new Mono.Data.Sqlite.SqliteCommand(getCurrencyExchRateCommandText, conn);
                cmd.Parameters.Add("@Id", System.Data.DbType.String).Value = currencyCode;
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    exchRate = factory.BuildEntityExchRate(rdr);
                }
                rdr.Close();
                cmd.Dispose();
                SqliteHelper.CloseDBConnection(conn);

                return exchRate;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps every row, in the Description order set by the query, into a new list. A table with
        /// no rows gives an empty list.
        /// </summary>
        public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies()
        {
            var factory = new CurrencyFactory();
            try
            {
                var conn = SqliteHelper.DatabaseConnection();

                var cmd = new Mono.Data.Sqlite.SqliteCommand(getStoreTenderTypeCurrenciesCommandText, conn);
                var rdr = cmd.ExecuteReader();
                var list = new List<StoreTenderTypeCurrency>();
                while (rdr.Read())
                {
                    list.Add(factory.BuildEntityStoreTenderTypeCurrency(rdr));
                }
                rdr.Close();
                cmd.Dispose();
                SqliteHelper.CloseDBConnection(conn);

                return list;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
