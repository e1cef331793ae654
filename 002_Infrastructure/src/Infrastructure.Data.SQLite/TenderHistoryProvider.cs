/*
 * Stores and reads the tender history lines kept in TENDERHISTORY. Reading maps each row to a
 * TenderHistoryDTO carrying a TenderLine. Its payment is rebuilt as a card payment or a cash
 * payment according to the function of the row's tender type. The tender type and currency are
 * looked up through their services for every row. The deletion methods remove either every row or
 * the rows with one line number.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Infrastructure.Data.SQLite
{
    class TenderHistoryProvider : DataProvider
    {
        private const string TableName = "TENDERHISTORY";

        public TenderHistoryProvider() : base()
        {
        }

        /// <summary>
        /// Text columns are read with direct string casts, so each must be non-null. A tender type
        /// whose function is neither Credit nor Cash makes this method throw.
        /// </summary>
        static TenderHistoryDTO TenderHistoryPopulator(IDataReader dr)
        {
            TenderHistoryDTO entity = new TenderHistoryDTO();

            entity.TransactionId = (string)dr["TRANSACTIONID"];

            decimal amount = Convert.ToDecimal(dr["AMOUNT"]);

            string currencyCode = (string)dr["CURRENCYCODE"];

            string eftAuthCode = (string)dr["EFTAUTHCODE"];

            string eftCardName = (string)dr["EFTCARDNAME"];

            string eftCardNumber = (string)dr["EFTCARDNUMBER"];

            string eftCardType = (string)dr["EFTCARDTYPE"];

            string eftMessage = (string)dr["EFTMESSAGE"];

            string eftTransactionId = (string)dr["EFTTRANSACTIONID"];

            CardPayment.VerificationMethod eftVerificationMethod = (CardPayment.VerificationMethod)dr["EFTVERIFICATIONMETHOD"];

            AuthorizationStatus authStatus = (AuthorizationStatus)dr["AUTHORIZATIONSTATUS"];
            PaymentTransactionType paymentTransactionType = (PaymentTransactionType)dr["PAYMENTTRANSACTIONTYPE"];

            int lineNo = dr.GetInt32(dr.GetOrdinal("LINENO"));

            string tenderTypeId = (string)dr["TENDERTYPEID"];

            string terminalId = (string)dr["TERMINALID"];

            string storeId = (string)dr["STOREID"];

            string staffId = (string)dr["STAFFID"];

            string utcDateTime = (string)dr["UTCDATETIME"];

            // Convert.ToBoolean accepts a stored integer, where non-zero is true, or the text
            // 'True' or 'False'.
            bool voided = Convert.ToBoolean(dr["VOIDED"]);

            string receiptInfo = (string)dr["RECEIPTINFODICT"];

            TenderLine tenderLine = null;

            // New service and repository instances are created for every row, so each history line
            // costs a tender type lookup by ID and store plus a currency lookup by code.
            TenderTypeService tenderTypeService = new TenderTypeService(new TenderTypeRepository());
            TenderType tenderType = tenderTypeService.GetTenderById(tenderTypeId, storeId);

            CurrencyService currencyService = new CurrencyService(new CurrencyRepository());
            Currency currency = currencyService.GetCurrency(currencyCode);

            // Credit tenders keep all EFT details and the deserialized receipt dictionary; the
            // cash branch below ignores those columns.
            if (tenderType.Function == TenderTypeFunction.Credit)
            {
                CardPayment cardPayment = new CardPayment();
                cardPayment.Amount = new Money(amount, currency); ;
                cardPayment.TenderType = tenderType;
                cardPayment.AuthenticationCode = eftAuthCode;
                cardPayment.CardNumber = eftCardNumber;
                cardPayment.CardType = eftCardType;
                cardPayment.EFTMessage = eftMessage;
                cardPayment.EFTTransactionId = eftTransactionId;
                cardPayment.EFTVerificationMethod = eftVerificationMethod;
                cardPayment.AuthorizationStatus = authStatus;
                cardPayment.TransactionType = paymentTransactionType;
                cardPayment.StoreId = storeId;
                cardPayment.TerminalId = terminalId;
                cardPayment.StaffId = staffId;
                cardPayment.ReceiptInfo = DictionarySerialization.DeserializeStringDict(receiptInfo);

                // The stored text is parsed with the invariant culture, marked as UTC and
                // converted to device local time, so on a device at UTC+2 the payment shows two
                // hours later than stored; an empty value becomes DateTime.MinValue.
                if (!String.IsNullOrEmpty(utcDateTime))
                {
                    DateTime dtm = DateTime.SpecifyKind(DateTime.Parse(utcDateTime, CultureInfo.InvariantCulture), DateTimeKind.Utc);
                    cardPayment.DateTime = dtm.ToLocalTime();
                }
                else
                {
                    cardPayment.DateTime = DateTime.MinValue;
                }

                // The voided flag travels with the line, so voided payments are still returned and
                // left to the caller.
                tenderLine = new TenderLine(lineNo, cardPayment, voided);
            }
            else if (tenderType.Function == TenderTypeFunction.Cash)
            {
                CashPayment cashPayment = new CashPayment();
                cashPayment.Amount = new Money(amount, currency); ;
                cashPayment.TenderType = tenderType;
                cashPayment.StoreId = storeId; 
                cashPayment.TerminalId = terminalId; 
                cashPayment.StaffId = staffId;

                if (!String.IsNullOrEmpty(utcDateTime))
                {
                    // Same UTC-to-local conversion as in the card branch.
                    DateTime dtm = DateTime.SpecifyKind(DateTime.Parse(utcDateTime, CultureInfo.InvariantCulture), DateTimeKind.Utc);
                    cashPayment.DateTime = dtm.ToLocalTime();
                }
                else
                {
                    cashPayment.DateTime = DateTime.MinValue;
                }

                tenderLine = new TenderLine(lineNo, cashPayment, voided);
            }
            else
            {
                throw new Exception("Unknown tender type function");
            }

            entity.TenderLine = tenderLine;
            return entity;
        }

        /// <summary>
        /// Runs the delete statement that Statement builds for this table; no row filter is added
        /// here.
        /// </summary>
        public void DeleteAll(Connection connection)
        {
            Statement stmt = new Statement(TableName, Statement.StatementType.Delete);
            using (Mono.Data.Sqlite.SqliteCommand cmd = stmt.CreateCommand(connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes by LINENO through the inherited DeleteRecord.
        /// </summary>
        public void Delete(Connection connection, int lineNo)
        {
            DeleteRecord(connection, TableName, "LINENO", lineNo);
        }        

        /// <summary>
        /// The query has no ORDER BY, so lines come back in whatever order SQLite scans the table.
        /// </summary>
        public List<TenderHistoryDTO> GetTenderHistoryLines(Connection connection)
        {
            using (Mono.Data.Sqlite.SqliteCommand cmd = connection.CreateCommand("SELECT * FROM " + TableName))
            {
                return GetList(connection, cmd, TenderHistoryPopulator);
            }
        }
    }
}
