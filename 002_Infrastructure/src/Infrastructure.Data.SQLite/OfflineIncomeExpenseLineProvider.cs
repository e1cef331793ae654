/*
 * Keeps the income/expense lines of a retail transaction in the
 * OFFLINE_TRANSACTIONINCOMEEXPENSELINE table. Save inserts one row per line, keyed by the
 * transaction id. GetLines selects all rows for a transaction id and maps each through
 * IncomeExpenseLinePopulator, and DeleteLines removes all of them. The voided flag is stored as 1
 * or 0, and on reading a line is built first and then voided when the flag is 1.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Infrastructure.Data.SQLite;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

#endregion

namespace Infrastructure.Data.SQLite
{
    internal class OfflineIncomeExpenseLineProvider : DataProvider
    {
        #region Constants

        const string tableName = "OFFLINE_TRANSACTIONINCOMEEXPENSELINE";

        #endregion

        #region Constructors

        public OfflineIncomeExpenseLineProvider()
            : base()
        {
        }

        #endregion

        #region Methods



        /// <summary>
        /// Rebuilds a line from the reader's current row, with its currency taken from the row's
        /// CURRENCYCODE column.
        /// </summary>
        private static IncomeExpenseLine IncomeExpenseLinePopulator(IDataReader dr)
        {
            Currency curr = new Currency((string)dr["CURRENCYCODE"]);

            IncomeExpenseLine ret = new IncomeExpenseLine(dr.GetInt32(dr.GetOrdinal("LINENO")),
                                  (string)dr["ACCOUNTNUMBER"],
                                  Convert.ToDecimal(dr["AMOUNT"]),
                                  (string)dr["TENDERLINEREFERENCE"],
                                  curr
                                  );

            // Only a stored value of exactly 1 voids the line; 0 or any other value leaves it
            // active, matching the 1/0 that Save writes.
            if ((byte)dr["ISVOIDED"] == 1)
                ret.Void();
            return ret;

        }
        /// <summary>
        /// Delete IncomeExpenseLines from a Transaction
        /// </summary>
        /// <param name="connection">open database connection</param>
        /// <param name="transactionID">payment transaction id</param>
        public void DeleteLines(Connection connection, string transactionID)
        {
            // Removes every line of the transaction in one call, so reading after deleting yields
            // an empty list.
            DeleteRecord(connection, tableName, "TRANSACTIONID", transactionID);
        }

        public List<IncomeExpenseLine> GetLines(Connection connection, string transactionID)
        {
            // The query has no ORDER BY, so the lines come back in whatever order SQLite returns
            // them; a caller that needs line order must sort by LineNumber itself.
            using (SqliteCommand dbCommand = connection.CreateCommand("SELECT * FROM " + tableName + " WHERE TRANSACTIONID = @TRANSACTIONID"))
            {
                SqliteParameter parameter = new SqliteParameter("@TRANSACTIONID", DbType.String) { Value = transactionID };
                dbCommand.Parameters.Add(parameter);
                return GetList<IncomeExpenseLine>(connection, dbCommand, IncomeExpenseLinePopulator);
            }
        }

        public void Save(IConnection connection, RetailTransaction transaction, IncomeExpenseLine line)
        {
            Statement statement = new Statement(tableName, Statement.StatementType.Insert);

            statement.AddField("TRANSACTIONID", transaction.Id);
            statement.AddField("ID", line.Id);
            statement.AddField("LINENO", line.LineNumber, DbType.Int64);
            // The flag is stored as a byte, so true becomes 1 and false becomes 0.
            statement.AddField("ISVOIDED", line.Voided ? 1 : 0, DbType.Byte);
            statement.AddField("ACCOUNTNUMBER", line.AccountNumber);
            statement.AddField("AMOUNT", line.Amount.Value, DbType.Decimal);
            statement.AddField("TENDERLINEREFERENCE", line.TenderLineReference);
            // The currency saved is the store's currency, not one held by the line itself, so a
            // reloaded line always carries the store's currency code.
            statement.AddField("CURRENCYCODE", transaction.Terminal.Store.Currency.Id);

            Save(connection, statement);

        }


        #endregion

    }
}
