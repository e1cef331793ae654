/*
 * Reads and writes offline retail transactions in the OFFLINE_TRANSACTIONS SQLite table, mapping
 * each row to a RetailTransaction inside an OffLineTransaction that also carries the posted and
 * email flags. Save inserts the header row and, when recursive, hands each sale, tender and
 * income/expense line to its own provider. GetFirst turns one row back into objects through
 * TransactionPopulator and can attach the lines. Delete removes the header and optionally its
 * lines. The write methods begin a transaction when given a Connection and route every statement
 * through it, so the header and line writes commit together; given any other IConnection, they
 * write through it and leave committing to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace Infrastructure.Data.SQLite
{
    /// <summary>
    /// Provides methods to handle off line transactions in the SQLite database.
    /// </summary>
    class OfflineRetailTransactionProvider : DataProvider
    {
        /// <summary>
        /// Used by Delete, Count, Exists and every Statement here, but GetFirst's SQL and
        /// MarkAsPosted's list of line tables spell out table names themselves, so a rename must
        /// touch those too.
        /// </summary>
        private const string TableName = "OFFLINE_TRANSACTIONS";

        /// <summary>
        /// Instantiate a new <c>OfflineRetailTransactionProvider</c> object.
        /// </summary>
        public OfflineRetailTransactionProvider()
        {
        }

        /// <summary>
        /// Construction populator for transactions retrieved from the SQLite database.
        /// </summary>
        /// <param name="dr">Data reader containing result set from select query</param>
        /// <returns>A new <c>OffLineTransaction</c> object.</returns>
        static OffLineTransaction TransactionPopulator(IDataReader dr)
        {
            // Passed to GetList as a DataConstructionPopulator and called once per row. The direct
            // (string) casts need every text column to hold text; Save writes empty strings
            // instead of nulls for a missing customer, loyalty card and dates so those columns
            // read back.
            TotalDiscount totalDiscount;
            // A manual total discount is rebuilt only if the percentage or the amount is nonzero.
            // For example, percent 0 and amount 5 builds one with the stored type. Percent 0 and
            // amount 0 takes the else branch, even if the amount-with-tax column is nonzero.
            if (Convert.ToDecimal(dr["MANUALTOTALDISCPERCENT"]) != 0 || Convert.ToDecimal(dr["MANUALTOTALDISCAMOUNT"]) != 0)
            {
                // The stored type is the integer that Save writes from TotalDiscount.EntryType,
                // cast back to DiscountEntryType.
                totalDiscount =
                    new TotalDiscount(null,
                                      Convert.ToDecimal(dr["MANUALTOTALDISCAMOUNT"]),
                                      Convert.ToDecimal(dr["MANUALTOTALDISCAMOUNTWITHTAX"]),
                                      Convert.ToDecimal(dr["MANUALTOTALDISCPERCENT"]),
                                      "",
                                      (DiscountEntryType)dr.GetInt32(dr.GetOrdinal("MANUALTOTALDISCTYPE")));
            }
            else
            {
                // With no manual discount, the stored MANUALTOTALDISCTYPE is ignored and a zero
                // discount of type Currency is used.
                totalDiscount =
                    new TotalDiscount(null,
                                      0,
                                      0,
                                      0,
                                      "",
                                      DiscountEntryType.Currency);
            }

            // An empty CUSTOMERID means no customer, because Save writes "" when Customer is null.
            // The ternary below turns it back into null.
            string customerID = (string)dr["CUSTOMERID"];
            string currencyID = (string)dr["CURRENCYCODE"];

            // All ten Money values are built with the row's single CURRENCYCODE. The customer's
            // TaxGroup comes from CUSTDISCGROUP, the column Save fills from Customer.TaxGroup.
            RetailTransaction transaction = new RetailTransaction(totalDiscount,
                                                                  customerID == string.Empty
                                                                      ? null
                                                                      : new Customer(customerID)
                                                                        {TaxGroup = (string) dr["CUSTDISCGROUP"]},
                                                                  new Money(Convert.ToDecimal(dr["NETAMOUNT"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["NETAMOUNTWITHTAX"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["GROSSAMOUNT"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["GROSSAMOUNTWITHTAX"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["INCOMEEXPENSEAMOUNT"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["BALANCEAMOUNT"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["DISCOUNTAMOUNT"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["DISCOUNTAMOUNTWITHTAX"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["PAYMENTAMOUNT"]), currencyID),
                                                                  new Money(Convert.ToDecimal(dr["TAXAMOUNT"]), currencyID),
                                                                  dr.GetInt32(dr.GetOrdinal("NUMBEROFITEMS")))
                                              {
                                                  // Terminal, Store and User are new objects holding
                                                  // only their IDs. The store's currency and tax group
                                                  // are filled in after this initializer, so those
                                                  // steps must follow it.
                                                  Id = (string) dr["ID"],
                                                  TransactionNumber = (string) dr["TRANSACTIONNO"],
                                                  Terminal =
                                                      new Terminal((string) dr["TERMINALID"])
                                                      {
                                                          Store = new Store((string) dr["STOREID"]),
                                                          User = new MelriVik.Mobile.POS.Core.Domain.Users.User((string) dr["STAFFID"])
                                                      },
                                                  ReceiptNumber = (string) dr["RECEIPTNO"]
                                              };

            // A new CurrencyService and repository are created for each row. The currency is
            // looked up by the same code used for the Money values above.
            CurrencyService currencyService = new CurrencyService(new CurrencyRepository());
            transaction.Terminal.Store.Currency = currencyService.GetCurrency(currencyID);

            // Dates are stored as invariant-culture text, or as an empty string when unset. An
            // empty value leaves BeginDateTime untouched.
            string beginDateTimeString = (string)dr["BEGINDATE"];
            if (!string.IsNullOrEmpty(beginDateTimeString))
            {
                // Parsing with the invariant culture matches Save's
                // ToString(CultureInfo.InvariantCulture), so the text round-trips whatever the
                // device culture is.
                transaction.BeginDateTime = Convert.ToDateTime(beginDateTimeString, CultureInfo.InvariantCulture);
            }

            string endDateTimeString = (string)dr["ENDDATE"];
            if (!string.IsNullOrEmpty(endDateTimeString))
            {
                transaction.EndDateTime = Convert.ToDateTime(endDateTimeString, CultureInfo.InvariantCulture);
            }

            // BUSINESSTAXCODE holds the store's TaxGroupId, as written by Save.
            transaction.Terminal.Store.TaxGroupId = (string) dr["BUSINESSTAXCODE"];

            string loyaltyContactCardID = (string)dr["MEMBERCARDNO"];

            // An empty card number means no loyalty contact, matching the "" that Save writes when
            // LoyaltyContact is null.
            if (loyaltyContactCardID != string.Empty)
            {
                transaction.AddLoyaltyContact(new LoyaltyContact(loyaltyContactCardID), false);
            }

            // POSTED and EMAILSENT are stored as 0 or 1 integers. Convert.ToBoolean turns any
            // nonzero value into true.
            return new OffLineTransaction(transaction, Convert.ToBoolean(dr["POSTED"]), Convert.ToBoolean(dr["EMAILSENT"]))
            {
                Email = (string) dr["EMAIL"]
            };
        }

        /// <summary>
        /// Deletes the specified <c>OffLineTransaction</c> from the database.
        /// </summary>
        /// <param name="connection">Active connection to the database.</param>
        /// <param name="id">Unique ID of the transaction to delete.</param>
        /// <param name="recursive">Specify whether subordinate sale lines and tender lines should be deleted.</param>
        public void Delete(Connection connection, string id, bool recursive)
        {
            // The header row is deleted first, then the lines sharing the same transaction ID.
            // Unlike the write methods, Delete begins no transaction of its own.
            DeleteRecord(connection, TableName, "ID", id);

            // With recursive false, only the header row goes and the sale, tender and
            // income/expense line rows keep their TRANSACTIONID.
            if (recursive)
            {
                OfflineSaleLineProvider offlineSaleLineProvider = new OfflineSaleLineProvider();
                offlineSaleLineProvider.DeleteLines(connection, id);

                OfflineTenderLineProvider offlineTenderLineProvider = new OfflineTenderLineProvider();
                offlineTenderLineProvider.DeleteLines(connection, id);

                new OfflineIncomeExpenseLineProvider().DeleteLines(connection, id);
            }
        }

        /// <summary>
        /// Retrieve the first record in the OFFLINE_TRANSACTIONS table (no ordering applied), 
        /// optionally including all sub-ordinate records.
        /// </summary>
        /// <param name="connection">Active connection to the database</param>
        /// <param name="recursive">Specify whether subordinate sale lines, income/expense lines and tender lines should be retrieved.</param>
        /// <returns>An <c>OffLineTransaction</c> object.</returns>
        public OffLineTransaction GetFirst(Connection connection, bool recursive)
        {
            // LIMIT 1 with no ORDER BY, so SQLite decides which row comes back when several exist.
            using (SqliteCommand cmd = connection.CreateCommand("SELECT * FROM OFFLINE_TRANSACTIONS LIMIT 1"))
            {
                // The list holds zero or one transaction, each built by TransactionPopulator.
                List<OffLineTransaction> resultSet = GetList(connection, cmd,
                                                            new DataConstructionPopulator<OffLineTransaction>(TransactionPopulator));

                // Lines are loaded only when a row was found. They are queried by the
                // transaction's Id and appended to its existing line lists.
                if (recursive && resultSet.Count > 0)
                {
                    OfflineSaleLineProvider offlineSaleLineProvider = new OfflineSaleLineProvider();
                    resultSet[0].RetailTransaction.SaleLines.AddRange(offlineSaleLineProvider.GetLines(connection, resultSet[0].RetailTransaction.Id));

                    OfflineIncomeExpenseLineProvider offlineIncomeExpenseLineProvider = new OfflineIncomeExpenseLineProvider();
                    resultSet[0].RetailTransaction.IncomeExpenseLines.AddRange(offlineIncomeExpenseLineProvider.GetLines(connection, resultSet[0].RetailTransaction.Id));

                    OfflineTenderLineProvider offlineTenderLineProvider = new OfflineTenderLineProvider();
                    resultSet[0].RetailTransaction.TenderLines.AddRange(offlineTenderLineProvider.GetLines(connection, resultSet[0].RetailTransaction.Id));
                }

                // Returns null when the table is empty.
                return resultSet.Count > 0 ? resultSet[0] : null;
            }
        }

        /// <summary>
        /// Return the total number of Off Line transactions.
        /// </summary>
        /// <param name="connection">Active connection to the database.</param>
        /// <returns>The number of transactions.</returns>
        public long Count(Connection connection)
        {
            // Only the table name is passed, so no filter on POSTED or EMAILSENT is applied here.
            return Count(connection, TableName);
        }

        /// <summary>
        /// Updates the email field for the specified record in the OFFLINE_TRANSACTIONS table.
        /// </summary>
        /// <param name="connection">Active connection to the database.</param>
        /// <param name="transactionID">Unique ID of the transaction to update.</param>
        /// <param name="email">The email address to store.</param>
        public void UpdateEmail(IConnection connection, string transactionID, string email)
        {
            // tx stays null unless this method begins a transaction. Only then does it commit and
            // dispose.
            Transaction tx = null;

            try
            {
                // Transaction is assignable to IConnection, so the update below runs inside the
                // new transaction. Any other IConnection, such as one the caller already opened,
                // is used as is, and the caller commits.
                if (connection is Connection)
                {
                    tx = ((Connection)connection).BeginTransaction();
                    connection = tx;
                }

                // An UPDATE of EMAIL matched on ID. No existence check is made, so an unknown ID
                // changes nothing here.
                Statement statement = new Statement(TableName, Statement.StatementType.Update);
                statement.AddField("EMAIL", email, DbType.String);
                statement.AddCondition("ID", transactionID);

                Save(connection, statement);

                if (tx != null)
                {
                    // Reached only if Save did not throw. Otherwise the finally block disposes the
                    // transaction without committing it.
                    tx.Commit();
                }
            }
            finally
            {
                if (tx != null)
                {
                    tx.Dispose();
                }
            }
        }

        /// <summary>
        /// Marks the EMAILSENT field as true for the specified transaction ID.
        /// </summary>
        /// <param name="connection">Active connection to the database.</param>
        /// <param name="transactionID">Unique ID of the transaction to update.</param>
        public void MarkEmailAsSent(IConnection connection, string transactionID)
        {
            // Same transaction handling as UpdateEmail: a transaction is begun and committed only
            // when a Connection is passed.
            Transaction tx = null;

            try
            {
                if (connection is Connection)
                {
                    tx = ((Connection)connection).BeginTransaction();
                    connection = tx;
                }

                Statement statement = new Statement(TableName, Statement.StatementType.Update);
                // Writes 1 as Int64, the same 0/1 encoding that Save uses and TransactionPopulator
                // reads with Convert.ToBoolean.
                statement.AddField("EMAILSENT", 1, DbType.Int64);
                statement.AddCondition("ID", transactionID);

                Save(connection, statement);

                if (tx != null)
                {
                    tx.Commit();
                }
            }
            finally
            {
                if (tx != null)
                {
                    tx.Dispose();
                }
            }
        }

        /// <summary>
        /// Mark a transaction as posted, sets the real transactionid and real transaction number for this
        /// transaction
        /// </summary>
        /// <param name="connection">Active connection to the database.</param>
        /// <param name="transactionID">Unique ID of the transaction to update.</param>
        /// <param name="newID">New unique ID.</param>
        /// <param name="newTransactionNumber">The real transaction ID, corresponds to the ID in the POS database (not unique id used internally here).</param>
        public void MarkAsPosted(IConnection connection, string transactionID, string newID, string newTransactionNumber)
        {
            // The header update and any line re-keying share one transaction when it is begun
            // here, so they commit or fail together.
            Transaction tx = null;

            try
            {
                if (connection is Connection)
                {
                    tx = ((Connection)connection).BeginTransaction();
                    connection = tx;
                }

                Statement statement = new Statement(TableName, Statement.StatementType.Update);

                statement.AddField("POSTED", 1, DbType.Int64);

                // If the ID changes, the child rows are re-keyed so they stay linked. For example,
                // with transactionID "A" and newID "B", every row in the three line tables whose
                // TRANSACTIONID is "A" becomes "B", then the header row with ID "A" gets ID "B".
                // Equal IDs skip the line updates.
                if (transactionID != newID)
                {
                    statement.AddField("ID", newID, DbType.String);
                    foreach (string linesTable in new[] { "OFFLINE_TRANSACTIONLINE", "OFFLINE_TRANSACTIONINCOMEEXPENSELINE", "OFFLINE_TENDERLINES" })
                    {
                        Statement lines = new Statement(linesTable, Statement.StatementType.Update);
                        lines.AddField("TRANSACTIONID", newID, DbType.String);
                        lines.AddCondition("TRANSACTIONID", transactionID);
                        // Each line table is updated before the header statement runs, all on the
                        // same connection.
                        Save(connection, lines);
                    }
                }

                // The stored TRANSACTIONNO is replaced with the number passed in, which the
                // parameter documentation describes as the POS database's number.
                statement.AddField("TRANSACTIONNO", newTransactionNumber);
                // The condition uses the old ID because the row still has that ID until this
                // statement runs, even when the ID field is being changed to newID.
                statement.AddCondition("ID", transactionID);

                Save(connection, statement);

                if (tx != null)
                {
                    tx.Commit();
                }
            }
            finally
            {
                if (tx != null)
                {
                    tx.Dispose();
                }
            }
        }

        /// <summary>
        /// Tests whether a record exists for the specified <c>OfflineTransactionID</c>.
        /// </summary>
        /// <param name="connection">Active connection to the database.</param>
        /// <param name="transactionID">Unique ID of the transaction to locate.</param>
        /// <returns>True or false.</returns>
        public bool Exists(IConnection connection, string transactionID)
        {
            // Delegates to the base class lookup on the ID column of OFFLINE_TRANSACTIONS.
            return RecordExists(connection, TableName, "ID", transactionID);
        }

        /// <summary>
        /// Saves the specified <c>OffLineTransaction</c> to the database.
        /// </summary>
        /// <param name="connection">Active connection to the database</param>
        /// <param name="recursive">Specify whether subordinate sale lines, tender lines and income/expense lines should be saved.</param>
        /// <param name="offLineTransaction">The off line transaction to save.</param>
        public void Save(IConnection connection, OffLineTransaction offLineTransaction,
                         bool recursive)
        {
            Transaction tx = null;

            // The wrapper supplies Email, Posted and EmailSent. Everything else comes from the
            // RetailTransaction.
            RetailTransaction transaction = offLineTransaction.RetailTransaction;

            try
            {
                if (connection is Connection)
                {
                    tx = ((Connection)connection).BeginTransaction();
                    connection = tx;
                }

                // Always an INSERT with no existence check. Changes to a saved row go through
                // UpdateEmail, MarkEmailAsSent or MarkAsPosted.
                Statement statement = new Statement(TableName, Statement.StatementType.Insert);

                // Terminal, its Store, User and Store.Currency are dereferenced below, so none of
                // them may be null.
                Terminal terminal = transaction.Terminal;
                statement.AddField("ID", transaction.Id);
                statement.AddField("TRANSACTIONNO", transaction.TransactionNumber);
                statement.AddField("STOREID", terminal.Store.Id);
                statement.AddField("TERMINALID", terminal.Id);
                statement.AddField("STAFFID", terminal.User.Id);
                statement.AddField("RECEIPTNO", transaction.ReceiptNumber);
                // A null date is stored as an empty string, which TransactionPopulator reads back
                // as unset.
                statement.AddField("BEGINDATE",
                                   transaction.BeginDateTime == null
                                        ? string.Empty
                                        : transaction.BeginDateTime.Value.ToString(CultureInfo.InvariantCulture));
                statement.AddField("ENDDATE",
                                     transaction.EndDateTime == null
                                        ? string.Empty
                                        : transaction.EndDateTime.Value.ToString(CultureInfo.InvariantCulture));
                statement.AddField("CURRENCYCODE", terminal.Store.Currency.Id);
                statement.AddField("BUSINESSTAXCODE", terminal.Store.TaxGroupId);
                // A missing customer or loyalty contact is written as "", the value that
                // TransactionPopulator checks for on read.
                statement.AddField("CUSTOMERID",
                                   transaction.Customer != null ? transaction.Customer.Id : "");
                statement.AddField("CUSTDISCGROUP",
                                   transaction.Customer != null ? transaction.Customer.TaxGroup : "");
                statement.AddField("MEMBERCARDNO",
                                   transaction.LoyaltyContact != null ? transaction.LoyaltyContact.CardId : "");
                // The entry type is stored as its integer value. All four discount fields are
                // written even when zero, but TransactionPopulator restores them only if the
                // percentage or amount is nonzero.
                statement.AddField("MANUALTOTALDISCTYPE", (int)transaction.TotalDiscount.EntryType, DbType.Int64);
                statement.AddField("MANUALTOTALDISCPERCENT", transaction.TotalDiscount.Percentage, DbType.Decimal);
                statement.AddField("MANUALTOTALDISCAMOUNT", transaction.TotalDiscount.Amount.Value, DbType.Decimal);
                statement.AddField("MANUALTOTALDISCAMOUNTWITHTAX", transaction.TotalDiscount.AmountWithTax.Value,
                                   DbType.Decimal);
                // Only each Money's Value is stored. On read, every amount takes the currency from
                // CURRENCYCODE, which is the store's currency Id.
                statement.AddField("NETAMOUNT", transaction.NetAmount.Value, DbType.Decimal);
                statement.AddField("NETAMOUNTWITHTAX", transaction.NetAmountWithTax.Value, DbType.Decimal);
                statement.AddField("GROSSAMOUNT", transaction.GrossAmount.Value, DbType.Decimal);
                statement.AddField("GROSSAMOUNTWITHTAX", transaction.GrossAmountWithTax.Value, DbType.Decimal);
                statement.AddField("INCOMEEXPENSEAMOUNT", transaction.IncomeExpenseAmount.Value, DbType.Decimal);
                statement.AddField("NUMBEROFITEMS", transaction.NumberOfItems, DbType.Int64);
                statement.AddField("BALANCEAMOUNT", transaction.BalanceAmount.Value, DbType.Decimal);
                statement.AddField("DISCOUNTAMOUNT", transaction.DiscountAmount.Value, DbType.Decimal);
                statement.AddField("DISCOUNTAMOUNTWITHTAX", transaction.DiscountAmountWithTax.Value, DbType.Decimal);
                statement.AddField("PAYMENTAMOUNT", transaction.PaymentAmount.Value, DbType.Decimal);
                statement.AddField("TAXAMOUNT", transaction.TaxAmount.Value, DbType.Decimal);
                // Flags become 0 or 1, matching the encoding the mark methods and
                // TransactionPopulator use.
                statement.AddField("EMAIL", offLineTransaction.Email, DbType.String);
                statement.AddField("POSTED", offLineTransaction.Posted ? 1 : 0, DbType.Int64);
                statement.AddField("EMAILSENT", offLineTransaction.EmailSent ? 1 : 0, DbType.Int64);

                // The header row is inserted before any lines, all through the same connection or
                // transaction.
                Save(connection, statement);

                // Each line is saved by its own provider on the connection variable, which is the
                // transaction begun here when one was, so the lines commit with the header.
                if (recursive)
                {
                    OfflineSaleLineProvider offlineSaleLineProvider = new OfflineSaleLineProvider();
                    foreach (SaleLine saleLine in transaction.SaleLines)
                    {
                        // Sale and income/expense lines receive the whole transaction, while
                        // tender lines receive only its Id.
                        offlineSaleLineProvider.Save(connection, transaction, saleLine);
                    }

                    OfflineTenderLineProvider offlineTenderLineProvider = new OfflineTenderLineProvider();
                    foreach (TenderLine tenderLine in transaction.TenderLines)
                    {
                        offlineTenderLineProvider.Save(connection, transaction.Id, tenderLine);
                    }

                    OfflineIncomeExpenseLineProvider offlineIncomeExpenseLineProvider = new OfflineIncomeExpenseLineProvider();
                    foreach (IncomeExpenseLine incomeExpenseLine in transaction.IncomeExpenseLines)
                    {
                        offlineIncomeExpenseLineProvider.Save(connection, transaction, incomeExpenseLine);
                    }
                }

                // Commits only after the header and all lines are saved. An exception on the way
                // skips this, and the finally block disposes the uncommitted transaction.
                if (tx != null)
                {
                    tx.Commit();
                }
            }
            finally
            {
                if (tx != null)
                {
                    tx.Dispose();
                }
            }
        }
    }
}
