/*
 * Stores automatic discounts for a sale line as rows of the OFFLINE_DISCOUNTS SQLite table and
 * reads them back. Save turns one discount into an insert keyed by the line's id, and GetDiscounts
 * selects every row for a line id and maps each through DiscountPopulator. No currency column is
 * written, so the caller of GetDiscounts must pass the currency code that each rebuilt discount is
 * given.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using Infrastructure.Data.SQLite;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

#endregion

namespace Infrastructure.Data.SQLite
{
    internal class OfflineAutomaticDiscountProvider : DataProvider
    {
        #region Constants

        const string TableName = "OFFLINE_DISCOUNTS";
        #endregion
        #region Constructors

        public OfflineAutomaticDiscountProvider()
            : base()
        {
        }
        #endregion

        #region Methods



        /// <summary>
        /// Builds one discount from the reader's current row, taking the currency from the argument
        /// rather than the row. Convert.ToDecimal turns whatever numeric value the reader returns
        /// into a decimal.
        /// </summary>
        private static AutomaticDiscount DiscountPopulator(IDataReader dr, string currencyCode)
        {
            return new AutomaticDiscount(new Currency(currencyCode),
                                  Convert.ToDecimal(dr["DISCOUNTAMOUNT"]),
                                  Convert.ToDecimal(dr["DISCOUNTAMOUNTWITHTAX"]),
                                  Convert.ToDecimal(dr["DISCOUNTPERCENT"]),
                                  (string)dr["DISCOUNTDESCRIPTION"]);
        }


        public List<AutomaticDiscount> GetDiscounts(Connection connection, string lineID, string currencyCode)
        {
            // Only the table-name constant is joined into the SQL; the line id is bound through
            // @LINEID.
            using (SqliteCommand dbCommand = connection.CreateCommand("SELECT * FROM " + TableName + " WHERE LINEID = @LINEID"))
            {
                SqliteParameter parameter = new SqliteParameter("@LINEID", DbType.String) { Value = lineID };
                dbCommand.Parameters.Add(parameter);
                // The currency code is handed to the populator for every row, so all discounts
                // returned share it.
                return GetList<AutomaticDiscount, string>(connection, dbCommand, currencyCode, DiscountPopulator);
            }
        }

        public void Save(IConnection connection, SaleLine line, AutomaticDiscount discount, int lineNo)
        {
            Statement statement = new Statement(TableName, Statement.StatementType.Insert);

            statement.AddField("LINEID", line.Id);
            // The line number is written but DiscountPopulator never reads it back.
            statement.AddField("LINENO", lineNo, DbType.Int64);
            statement.AddField("DISCOUNTAMOUNT", discount.Amount.Value, DbType.Decimal);
            statement.AddField("DISCOUNTAMOUNTWITHTAX", discount.AmountWithTax.Value, DbType.Decimal);
            statement.AddField("DISCOUNTPERCENT", discount.Percentage, DbType.Decimal);
            statement.AddField("DISCOUNTDESCRIPTION", discount.Description);
            Save(connection, statement);
        }


        #endregion
    }
}
