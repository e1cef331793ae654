/*
 * Stores the tender lines of a transaction in OFFLINE_TENDERLINES and rebuilds them as card or
 * cash payments. Save writes one row per line, filling card-only columns with empty strings or 0
 * when the payment is not a CardPayment, and writes the payment time as UTC text.
 * TenderLinePopulator reverses this: for each row it looks up the tender type and currency through
 * their services and uses the tender type's Function to choose the payment class. GetLines runs
 * the populator over all rows of a transaction, and DeleteLines removes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Utils;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace Infrastructure.Data.SQLite
{
	internal class OfflineTenderLineProvider : DataProvider
	{
		private const string tableName = "OFFLINE_TENDERLINES";
		public OfflineTenderLineProvider()
		{
		}

		#region Data readers
		/// <summary>
		/// Maps one row to a TenderLine; a tender type whose Function is neither Card nor Cash
		/// throws instead of returning a line.
		/// </summary>
		private static TenderLine TenderLinePopulator(IDataReader dr)
		{
			TenderLine line = null;
			var Amount = Convert.ToDecimal(dr["AMOUNT"]);
			var CurrencyCode = (string)dr["CURRENCYCODE"];
			var LineNo = dr.GetInt32(dr.GetOrdinal("LINENO"));
			// Convert.ToBoolean treats any nonzero VOIDED value as true; Save writes 1 or 0.
			var voided = Convert.ToBoolean(dr["VOIDED"]);

			// The tender type is looked up by its id within the row's store, and each row creates
			// new service and repository instances.
			TenderType tenderType = new TenderTypeService(new TenderTypeRepository()).GetTenderById((string)dr["TENDERTYPEID"], (string)dr["STOREID"]);
			Currency currency = new CurrencyService(new CurrencyRepository()).GetCurrency(CurrencyCode);

			// An empty string means no time was recorded; otherwise this is the invariant-culture
			// UTC text written by Save.
			string converteddatetime = (string)dr["UTCDATETIME"];

			if (tenderType.Function == TenderTypeFunction.Card)
			{
				var payment = new CardPayment();
				payment.Amount = new Money(Amount, currency);

				payment.TenderType = tenderType;
				payment.AuthenticationCode = (string)dr["EFTAUTHCODE"];
				payment.CardNumber = (string)dr["EFTCARDNUMBER"];
				payment.CardType = (string)dr["EFTCARDTYPE"];
				payment.EFTMessage = (string)dr["EFTMESSAGE"];
				payment.EFTTransactionId = (string)dr["EFTTRANSACTIONID"];
				payment.EFTVerificationMethod = (CardPayment.VerificationMethod)dr["EFTVERIFICATIONMETHOD"];
				payment.AuthorizationStatus = (AuthorizationStatus)dr["AUTHORIZATIONSTATUS"];
				payment.TransactionType = (PaymentTransactionType)dr["TRANSACTIONTYPE"];
				payment.StoreId = (string)dr["STOREID"];
				payment.TerminalId = (string)dr["TERMINALID"];
				payment.StaffId = (string)dr["STAFFID"];
				// Reverses the DictionarySerialization.Serialize call made in Save.
				payment.ReceiptInfo = DictionarySerialization.DeserializeStringDict((string)dr["RECEIPTINFODICT"]);

				if (!string.IsNullOrEmpty(converteddatetime))
				{
					DateTime tmpUtc;
					//Stored in UTC
					tmpUtc = DateTime.SpecifyKind(DateTime.Parse(converteddatetime, CultureInfo.InvariantCulture), DateTimeKind.Utc);

					// Parsing alone gives an Unspecified kind; marking it as UTC first makes
					// ToLocalTime shift it by the device's offset, so 12:00 UTC becomes 14:00 at
					// UTC+2.
					payment.DateTime = tmpUtc.ToLocalTime();
				}
				else
					payment.DateTime = DateTime.MinValue;

				line = new TenderLine(LineNo, payment, voided);
			}
			else if (tenderType.Function == TenderTypeFunction.Cash)
			{
				// Cash payments restore only amount, tender type, store, terminal, staff and time;
				// the card columns in the row are ignored.
				var payment = new CashPayment();
				payment.Amount = new Money(Amount, currency);
				payment.TenderType = tenderType;
				payment.StoreId = (string)dr["STOREID"];
				payment.TerminalId = (string)dr["TERMINALID"];
				payment.StaffId = (string)dr["STAFFID"];

				if (!string.IsNullOrEmpty(converteddatetime))
				{
					DateTime tmpUtc;
					//Stored in UTC
					tmpUtc = DateTime.SpecifyKind(DateTime.Parse(converteddatetime, CultureInfo.InvariantCulture), DateTimeKind.Utc);

					payment.DateTime = tmpUtc.ToLocalTime();
				}
				else
					payment.DateTime = DateTime.MinValue;

				line = new TenderLine(LineNo, payment, voided);
			}
			else
			{
				throw new Exception("Unknown tender type function");
			}

			return line;
		}

		#endregion

		/// <summary>
		/// Removes every tender line row whose TRANSACTIONID matches.
		/// </summary>
		public void DeleteLines(Connection connection, string transactionID)
		{
            base.DeleteRecord(connection, tableName, "TRANSACTIONID", transactionID);
        }

        /// <summary>
        /// Binds the transaction id as a parameter and maps every matching row through
        /// TenderLinePopulator.
        /// </summary>
        public List<TenderLine> GetLines(Connection connection, string transactionID)
        {
            using (var cmd = connection.CreateCommand("SELECT * FROM OFFLINE_TENDERLINES WHERE TRANSACTIONID = @TRANSACTIONID"))
            {
                var param = new Mono.Data.Sqlite.SqliteParameter("@TRANSACTIONID", DbType.String);
                param.Value = transactionID;
                cmd.Parameters.Add(param);

                return GetList<TenderLine>(connection, cmd, TenderLinePopulator);
            }
        }
       
		/// <summary>
		/// Inserts one row. The STOREID written here is also the store used to look up the tender
		/// type again when the line is read.
		/// </summary>
		public void Save(IConnection connection, string transactionID, TenderLine tenderLine)
		{
            var statement = new Statement(tableName, Statement.StatementType.Insert);
            statement.AddField("TRANSACTIONID", transactionID);
            statement.AddField("ID", tenderLine.Id);
            statement.AddField("LINENO", tenderLine.LineNumber, DbType.Int64);
            statement.AddField("TENDERTYPEID", tenderLine.Payment.TenderType.Id);
            statement.AddField("STOREID", tenderLine.Payment.StoreId);
            statement.AddField("TERMINALID", tenderLine.Payment.TerminalId);
            statement.AddField("STAFFID", tenderLine.Payment.StaffId);
            statement.AddField("AMOUNT", tenderLine.Payment.Amount.Value, DbType.Decimal);
            statement.AddField("CURRENCYCODE", tenderLine.Payment.Amount.Currency.Id);
            statement.AddField("VOIDED", tenderLine.Voided ? 1 : 0, DbType.Int64);

            // Stays null for payments that are not card payments, which selects the empty or zero
            // defaults below.
            CardPayment cardPayment = null;
            if (tenderLine.Payment is CardPayment)
            {
                cardPayment = (CardPayment)tenderLine.Payment;
            }

            statement.AddField("EFTCARDNUMBER", cardPayment != null && cardPayment.CardNumber != null ? cardPayment.CardNumber : string.Empty);
            // The card name is always written empty and is never read back.
            statement.AddField("EFTCARDNAME", string.Empty);
            statement.AddField("EFTCARDTYPE", cardPayment != null && cardPayment.CardType != null ? cardPayment.CardType : string.Empty);
            statement.AddField("EFTAUTHCODE", cardPayment != null && cardPayment.AuthenticationCode != null ? cardPayment.AuthenticationCode : string.Empty);
            statement.AddField("EFTMESSAGE", cardPayment != null && cardPayment.EFTMessage != null ? cardPayment.EFTMessage : string.Empty);
            statement.AddField("EFTTRANSACTIONID", cardPayment != null && cardPayment.EFTTransactionId != null ? cardPayment.EFTTransactionId : string.Empty);
            // Enum columns are stored as their integer values, with 0 for lines that are not card
            // payments.
            statement.AddField("EFTVERIFICATIONMETHOD", cardPayment != null ? (int)cardPayment.EFTVerificationMethod : 0, DbType.Int64);
            statement.AddField("TRANSACTIONTYPE", cardPayment != null ? (int)cardPayment.TransactionType : 0, DbType.Int64);
            statement.AddField("AUTHORIZATIONSTATUS", cardPayment != null ? (int)cardPayment.AuthorizationStatus : 0, DbType.Int64);

            if (cardPayment != null)
            {
                // A null result from serialization is stored as an empty string.
                var receiptInfo = DictionarySerialization.Serialize(cardPayment.ReceiptInfo);
                statement.AddField("RECEIPTINFODICT", receiptInfo != null ? receiptInfo : string.Empty);
            }
            else
            {
                statement.AddField("RECEIPTINFODICT", string.Empty);
            }
            // Converted to UTC and formatted with the invariant culture, so the populator can
            // parse it the same way whatever culture the device uses; a value already of UTC kind
            // is left unchanged by ToUniversalTime.
            statement.AddField("UTCDATETIME", tenderLine.Payment.DateTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture));

            Save(connection, statement);
		}
    }
}
