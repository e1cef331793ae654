/*
 * Stores retail transactions in a local SQLite database and reads them back for the point-of-sale
 * core. Save first calls Delete for the transaction id and then writes a header row, its lines,
 * discount rows and tender rows in one database transaction. LoadUnconcludedRetailTransaction
 * reverses that mapping through replicated line repositories into a TransactionDTO and fills the
 * caller's transaction from it. Transaction and tender history tables, price lookup and the
 * offline transaction queue are kept through separate methods, several of which hand a Connection
 * to a provider class. Most methods open and close their own connection, while the offline methods
 * can borrow one from a service context.
 */
using Infrastructure.Data.SQLite;
using Infrastructure.Data.SQLite.Items;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Payments.MobilePayment;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Utils;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions
{
    /// <summary>
    /// Keeps no instance state beyond the static query text, so each call builds its own
    /// repositories, providers and connections and does not depend on earlier calls on the same
    /// instance.
    /// </summary>
    public class TransactionRepository : ILocalTransactionRepository, ITransactionRepository
    {
        /// <summary>
        /// Reads every TaxSetup column, but GetTaxSetup picks out three by name, so the table's
        /// column order does not matter here, unlike the positional INSERT statements in Save.
        /// </summary>
        private static readonly string getTaxSetupCommandText = "Select * From TaxSetup";
        /// <summary>
        /// Opens a Connection for this call only, passes it with all lookup keys to a new
        /// PriceProvider and returns the provider's price; the using block disposes the connection
        /// before the value reaches the caller, also when the provider throws.
        /// </summary>
        public decimal GetItemPrice(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new PriceProvider();

                    return provider.GetItemPrice(connection, storeId, itemId, variantId, uomId, customerDiscountGroup, loyaltySchemeCode);
                }
            }
            catch (Exception ex)
            {
                // Every failure, whatever its type, reaches the caller as a POSSQLException with
                // GetItemPriceError and the original exception inside, so callers need to catch
                // only one type.
                throw new POSSQLException(SQLStatusCode.GetItemPriceError, ex);
            }
        }

        /// <summary>
        /// Builds a lookup keyed by business tax group and product tax group joined with a
        /// semicolon, with the tax percent kept as the text read; for example a row with groups A
        /// and B and percent 25 gives the key "A;B" and the value "25". An empty table returns an
        /// empty dictionary.
        /// </summary>
        public Dictionary<string, string> GetTaxSetup()
        {
            Dictionary<string, string> taxSetupDictionary = new Dictionary<string, string>();
            try
            {
                // Uses the helper's connection instead of a new SqliteConnection from the
                // connection string as the write methods do, and hands it back through
                // CloseDBConnection once all rows are read.
                SqliteConnection dbconnection = DB.SqliteHelper.DatabaseConnection();
                SqliteCommand getSqliteCommand = new SqliteCommand(getTaxSetupCommandText, dbconnection);
                SqliteDataReader taxReader = getSqliteCommand.ExecuteReader();

                // These locals only hold the current row's values; each pass of the loop
                // overwrites all three before they are used.
                string businessTaxGroup = "";
                string productTaxGroup = "";
                string taxPercent = "";
                while (taxReader.Read())
                {
                    businessTaxGroup = taxReader["BusinessTaxGroup"].ToString();
                    productTaxGroup = taxReader["ProductTaxGroup"].ToString();
                    taxPercent = taxReader["TaxPercent"].ToString();
                    // Dictionary.Add throws on a repeated key, so two rows with the same pair of
                    // tax groups make the whole call end in the POSSQLException below instead of
                    // keeping one of them.
                    taxSetupDictionary.Add(businessTaxGroup + ";" + productTaxGroup, taxPercent);
                }
                // The reader is closed and the command disposed before the connection goes back to
                // the helper, in that order.
                taxReader.Close();
                getSqliteCommand.Dispose();
                DB.SqliteHelper.CloseDBConnection(dbconnection);

                return taxSetupDictionary;

            }
            catch (Exception ex)
            {
                // Any failure while reading, including a duplicate key from the loop, is reported
                // as a POSSQLException with GetTaxSetupError and the original exception inside.
                throw new POSSQLException(SQLStatusCode.GetTaxSetupError, ex);
            }
        }

        /// <summary>
        /// Restores the first stored transaction whose IC is false and whose SId matches the store
        /// of baseTrans, or returns null when there is none. Its item, income/expense, published
        /// offer, discount and tender rows are turned back into DTOs, and baseTrans is filled from
        /// them with BuildFromDTO and returned as the same instance. The caller must pass a
        /// baseTrans whose Terminal.Store is set, since its id is the filter.
        /// </summary>
        public RetailTransaction LoadUnconcludedRetailTransaction(RetailTransaction baseTrans)
        {
            // Each repository reads one table of replicated rows; all three line repositories are
            // queried below with the same transaction Id.
            TransRepository transRepository = new TransRepository();
            TransactionLineRepository transactionLineRepository = new TransactionLineRepository();
            TransactionDiscountLineRepository transactionDiscountLineRepository = new TransactionDiscountLineRepository();
            TransactionTenderLineRepository transactionTenderLineRepository = new TransactionTenderLineRepository();

            // Where is deferred, so both the Count below and the foreach enumerate this query over
            // the result of ReplicateTrans.
            var allTransactions = transRepository.ReplicateTrans().Where(t => !t.IC && t.SId == baseTrans.Terminal.Store.Id);

            // Null rather than baseTrans tells the caller that nothing was restored, so callers
            // must check for it.
            if (allTransactions.Count() == 0)
            {                
                return null;
            }

            // The loop body runs at most once because of the break at its end, so when several
            // rows match, only the first in ReplicateTrans order is loaded.
            foreach (var replTransaction in allTransactions)
            {
                var fromDTO = new TransactionDTO();
                // The DTO is given its own ItemRepository; the line data copied below holds only
                // item ids and codes, not item objects.
                fromDTO.iItemLocalRepository = new Items.ItemRepository();
                
                fromDTO.Id = replTransaction.Id;
                fromDTO.BeginDate = replTransaction.Da;
                fromDTO.ReceiptNo = replTransaction.RNo;
                fromDTO.ManualTotalDiscountAmount = replTransaction.MTA;
                fromDTO.ManualTotalPercentage = replTransaction.MTDP;

                // Discount lines are fetched once for the whole transaction and then filtered per
                // item line by LNo, so an item line with no matching discount row ends up with an
                // empty Discounts list.
                var transLines = transactionLineRepository.ReplicateTransactionLines(replTransaction.Id);
                var discLines =transactionDiscountLineRepository.ReplicateTransactionDiscountLines(replTransaction.Id);
                var tenderLines = transactionTenderLineRepository.GetTransactionTenderLineDTOs(replTransaction.Id);

                // Each replicated line goes to exactly one list depending on LT: PublishedOffer
                // becomes an offer, IncomeExpenseAccount an income/expense line, and any other
                // value an item line.
                foreach (var transactionLine in transLines)
                {
                    if (transactionLine.LT == ReplicateTransactionLine.TypeLine.PublishedOffer)
                    {
                        // Only Num is restored for a published offer; Save writes the selected
                        // offer's Id into that number slot and fills the rest of the row with
                        // blanks and zeros.
                        fromDTO.PublishedOffers.Add(new UnknownPublishedOffer(transactionLine.Num));
                    }
                    else if (transactionLine.LT == ReplicateTransactionLine.TypeLine.IncomeExpenseAccount)
                    {
                        // Copies LNo, Num and NA into the income/expense DTO; Voided becomes true
                        // only when ES is exactly 1 and stays false for any other value, which
                        // matches Save writing 1 or 0 from the line's Voided flag.
                        var incomeExpenseLine = new IncomeExpenseLineDTO();
                        incomeExpenseLine.lineNo = transactionLine.LNo;
                        incomeExpenseLine.accountNo = transactionLine.Num;
                        incomeExpenseLine.amount = transactionLine.NA;
                        incomeExpenseLine.tenderLineReference = transactionLine.EFTNo; //tender line number is stored in EFTNo
                        incomeExpenseLine.voided = false;
                        if (transactionLine.ES == 1) { incomeExpenseLine.voided = true; }
                        fromDTO.incomeExpenseLines.Add(incomeExpenseLine);
                    }
                    else
                    {
                        // Copies the stored line values one to one into an ItemLineDTO; the same
                        // ES rule as for income/expense lines decides Voided.
                        var itemLine = new ItemLineDTO();                        
                        itemLine.LineNumber = transactionLine.LNo;
                        itemLine.ItemId = transactionLine.Num;
                        itemLine.BarcodeId = transactionLine.Bc;
                        itemLine.Voided = false;
                        if (transactionLine.ES == 1) { itemLine.Voided = true; }
                        itemLine.ManualDiscountAmount = transactionLine.MDA;
                        itemLine.ManualDiscountPercentage = transactionLine.MDP;
                        itemLine.ManualPrice = transactionLine.MP;
                        itemLine.NetAmount = transactionLine.NA;
                        itemLine.NetPrice = transactionLine.NP;
                        itemLine.Price = transactionLine.Pr;
                        itemLine.Qty = transactionLine.Qua;
                        itemLine.TaxAmount = transactionLine.TA;
                        itemLine.UomId = transactionLine.UI;
                        itemLine.VariantId = transactionLine.VC;
                        itemLine.IsReturnLine = transactionLine.IRL;

                        // Matching uses only the line number: an item line with LNo 2 collects
                        // every discount row with LNo 2, whatever its running NO value that Save
                        // assigned.
                        foreach (var dl in discLines.Where(dl => dl.LNo == transactionLine.LNo))
                        {
                            var discLine = new DiscountLineDTO();
                            discLine.Description = dl.des;
                            discLine.DiscountAmount = dl.DA;
                            discLine.DiscountPercent = dl.DP;
                            // dt is compared with the integer values of DiscountType:
                            // TotalDiscount and ManualDiscount both become Total, LineDiscount
                            // becomes Line, PeriodicDiscount becomes Auto, and any other value
                            // becomes Unknown. Save in this class writes only the line, total and
                            // periodic types.
                            if (dl.dt == Convert.ToInt32(DiscountType.TotalDiscount)
                                || dl.dt == Convert.ToInt32(DiscountType.ManualDiscount))
                            {
                                discLine.DiscountType = DiscountLineDTO.DiscType.Total;
                            }
                            else if (dl.dt == Convert.ToInt32(DiscountType.LineDiscount))
                            {
                                discLine.DiscountType = DiscountLineDTO.DiscType.Line;
                            }
                            else if (dl.dt == Convert.ToInt32(DiscountType.PeriodicDiscount))
                            {
                                discLine.DiscountType = DiscountLineDTO.DiscType.Auto;
                            }
                            else
                            {
                                discLine.DiscountType = DiscountLineDTO.DiscType.Unknown;
                            }                              
                            itemLine.Discounts.Add(discLine);
                        }                       

                        fromDTO.itemLines.Add(itemLine);
                    }
                }

                // The tender type and currency services are built only when at least one tender
                // line was read, and are then shared by all lines of this transaction.
                if (tenderLines.Count > 0)
                {
                    TenderTypeService tenderTypeService = new TenderTypeService(new TenderTypeRepository());
                    TenderType tenderType;

                    CurrencyService currencyService = new CurrencyService(new CurrencyRepository());
                    foreach (var tenderLine in tenderLines)
                    {
                        // The tender type is looked up by the line's tender type id and store id,
                        // and its Function is read at once, so the lookup must return a tender
                        // type for every stored line.
                        tenderType = tenderTypeService.GetTenderById(tenderLine.tenderTypeId, tenderLine.storeId);

                        // Card payments get their amount in the currency found for the stored
                        // currency code, the stored EFT fields, AuthorizationStatus cast back from
                        // its stored integer, and receipt info rebuilt from the text that Save
                        // produced with DictionarySerialization.Serialize.
                        if (tenderType.Function == TenderTypeFunction.Card)
                        {
                            var payment = new CardPayment();
                            Domain.Currencies.Currency currency = currencyService.GetCurrency(tenderLine.currencyCode);
                            payment.Amount = new Money(tenderLine.amount, currency);
                            payment.AuthenticationCode = tenderLine.EFTAuthCode;
                            payment.CardNumber = tenderLine.EFTCardNumber;
                            payment.CardType = tenderLine.EFTCardType;
                            payment.EFTMessage = tenderLine.EFTMessage;
                            payment.EFTTransactionId = tenderLine.EFTTransactionId;
                            payment.EFTVerificationMethod = tenderLine.EFTVerificationMethod;
                            payment.TransactionType = tenderLine.TransactionType;
                            payment.AuthorizationStatus = (CardAuthorizationStatus)tenderLine.AuthorizationStatus;
                            payment.TenderType = tenderType;
                            payment.ReceiptInfo = DictionarySerialization.DeserializeStringDict(tenderLine.serializedReceiptInfoDict);
                            tenderLine.payment = payment;
                        }
                        else if (tenderType.Function == TenderTypeFunction.Cash)
                        {
                            // Cash payments only need the amount in the stored currency and the
                            // tender type; no EFT fields are read for them.
                            var payment = new CashPayment();
                            Domain.Currencies.Currency currency = currencyService.GetCurrency(tenderLine.currencyCode);
                            payment.Amount = new Money(tenderLine.amount, currency);
                            payment.TenderType = tenderType;
                            tenderLine.payment = payment;
                        }
                        // Every tender line is added whatever its function; for functions other
                        // than Card and Cash, payment keeps whatever GetTransactionTenderLineDTOs
                        // put there.
                        fromDTO.tenderLines.Add(tenderLine);
                    }
                }

                // Member card number and customer id are set after all line lists are filled,
                // before the DTO is handed to BuildFromDTO.
                fromDTO.MemberCardNo = replTransaction.MCN;
                fromDTO.CustomerId = replTransaction.CId;

                //We already filled out the core info, so we can now just build upon existing retail transaction object (baseTrans)
                //instead of creating new object using constructor
                baseTrans.BuildFromDTO(fromDTO);
                // Set after BuildFromDTO, so whatever the build does to this flag, every restored
                // transaction is returned with it true.
                baseTrans.RemoteCalculationNeeded = true;
                break;
            }
            // Returns the same object the caller passed in, now filled, not a new transaction.
            return baseTrans;
        }

        /// <summary>
        /// Replaces the stored copy of a transaction: Delete removes all its rows first, then one
        /// database transaction writes the TRANS header, the TRANSLINE rows, the TRANSDISCOUNTLINE
        /// rows and the TRANSTENDERLINE rows and commits once at the end. Deleting first matters
        /// because INSERT OR REPLACE only overwrites conflicting rows, so a line removed since the
        /// last save would otherwise stay in the table.
        /// </summary>
        public void Save(RetailTransaction transaction)
        {
            //cleanup first to make sure we don't have any duplicates
            Delete(transaction);

            // This loop only writes each card payment's authorization status to the console; it
            // changes no data and runs before anything is written.
            foreach (var tenderLine in transaction.TenderLines)
            {
                if (tenderLine.Payment is CardPayment)
                {
                    Console.WriteLine("TransactionRepository--------->: " + (tenderLine.Payment as CardPayment).AuthorizationStatus.ToString());
                }            
            }

            // None of the INSERT statements names its columns, so the values bind by position; the
            // 20 values here must match the TRANS table's columns in number and order, and a
            // column added to the table needs a value at the same position.
            var sqlTrans = @"
				INSERT OR REPLACE INTO TRANS 
				VALUES
				(@ID,@TRANSACTIONNO,@STOREID,@TERMINALID,@STAFFID,@TRANSACTIONTYPE,@RECEIPTNO,@TRANSDATE,@CURRENCYCODE,
				@CURRENCYFACTOR,@BUSINESSTAXCODE,@PRICEGROUPCODE,@CUSTOMERID,@CUSTDISCGROUP,@MEMBERCARDNO,@MEMBERPRICEGROUPCODE,
				@MANUALTOTALDISCPERCENT,@MANUALTOTALDISCAMOUNT,@ISDELETED,@ISCONCLUDED)
				";

            // The 28 values must match the TRANSLINE columns by position; the parameter names only
            // tie each value to the SqliteParameter set below.
            var sqlTransLine = @"
				INSERT OR REPLACE INTO TRANSLINE 
				VALUES
				(@ID,@LINENO,@LINETYPE,@NUMBER,@BARCODE,@CURRENCYCODE,@VARIANTCODE,@UOMID,@NETPRICE,
				@PRICE,@QUANTITY,@DISCOUNTAMOUNT,@DISCOUNTPERCENT,@NETAMOUNT,@TAXAMOUNT,@TAXPRODUCTCODE,
				@TAXBUSINESSCODE,@CARDORCUSTNO,@MANUALDISCOUNTPERCENT,@MANUALDISCOUNTAMOUNT,@DISCINFOLINE,
				@TOTALDISCINFOLINE,@MANUALPRICE,@CURRENCYFACTOR,@ISDELETED,@ENTRYSTATUS_LOCAL,@ISRETURNLINE,
                @EFTTRANSACTIONID)
				";

            // The 10 values must match the TRANSDISCOUNTLINE columns by position.
            var sqlTransDiscLine = @"
				INSERT OR REPLACE INTO TRANSDISCOUNTLINE 
				VALUES
				(@ID,@LINENO,@NO,@PERIODICDISCTYPE,@DESCRIPTION,@DISCOUNTTYPE,@PERIODICDISCGROUP,
				@DISCOUNTPERCENT,@DISCOUNTAMOUNT,@ISDELETED)
				";

            // The 18 values must match the TRANSTENDERLINE columns by position; this order differs
            // from the TENDERHISTORY insert further down.
            var sqlTransTenderLine = @"
				INSERT OR REPLACE INTO TRANSTENDERLINE 
				VALUES
				(@ID,@LINENO,@TENDERTYPEID,@TERMINALID,@STOREID,@AMOUNT,@CURRENCYCODE,@VOIDED,@EFTCARDNUMBER,
				@EFTCARDNAME,@EFTCARDTYPE,@EFTAUTHCODE,@EFTMESSAGE,@EFTTRANSACTIONID,@EFTVERIFICATIONMETHOD,@RECEIPTINFODICT,@TRANSACTIONTYPE,@AUTHORIZATIONSTATUS)
				";

            //Open connection
            using (var conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // All four inserts share this database transaction; if any of them throws, the
                // transaction is disposed without Commit and none of this call's inserts are kept.
                using (var trans = conn.BeginTransaction())
                {
                    //Insert into TRANS
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTrans;

                        // Each parameter object is created once and added once; the Value
                        // assignments below fill them, and the names in the SQL text decide where
                        // each value lands.
                        var id = new SqliteParameter("@ID", DbType.String);
                        var transactionno = new SqliteParameter("@TRANSACTIONNO", DbType.String);
                        var storeId = new SqliteParameter("@STOREID", DbType.String);
                        var terminalId = new SqliteParameter("@TERMINALID", DbType.String);
                        var staffId = new SqliteParameter("@STAFFID", DbType.String);
                        var transactiontype = new SqliteParameter("@TRANSACTIONTYPE", DbType.String);
                        var receiptno = new SqliteParameter("@RECEIPTNO", DbType.String);
                        var beginDateTime = new SqliteParameter("@TRANSDATE", DbType.String);
                        var currencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        var currencyFactor = new SqliteParameter("@CURRENCYFACTOR", DbType.String);
                        var businessTaxCode = new SqliteParameter("@BUSINESSTAXCODE", DbType.String);
                        var pricegroupcode = new SqliteParameter("@PRICEGROUPCODE", DbType.String);
                        var customerId = new SqliteParameter("@CUSTOMERID", DbType.String);
                        var custDiscGroup = new SqliteParameter("@CUSTDISCGROUP", DbType.String);
                        var memberCardNo = new SqliteParameter("@MEMBERCARDNO", DbType.String);
                        var memberPriceGroupCode = new SqliteParameter("@MEMBERPRICEGROUPCODE", DbType.String);
                        var manualtotaldiscpercent = new SqliteParameter("@MANUALTOTALDISCPERCENT", DbType.String);
                        var manualtotaldiscamount = new SqliteParameter("@MANUALTOTALDISCAMOUNT", DbType.String);
                        var isdeleted = new SqliteParameter("@ISDELETED", DbType.String);
                        var isConcluded = new SqliteParameter("@ISCONCLUDED", DbType.String);

                        cmd.Parameters.Add(id);
                        cmd.Parameters.Add(transactionno);
                        cmd.Parameters.Add(storeId);
                        cmd.Parameters.Add(terminalId);
                        cmd.Parameters.Add(staffId);
                        cmd.Parameters.Add(transactiontype);
                        cmd.Parameters.Add(receiptno);
                        cmd.Parameters.Add(beginDateTime);
                        cmd.Parameters.Add(currencyCode);
                        cmd.Parameters.Add(currencyFactor);
                        cmd.Parameters.Add(businessTaxCode);
                        cmd.Parameters.Add(pricegroupcode);
                        cmd.Parameters.Add(customerId);
                        cmd.Parameters.Add(custDiscGroup);
                        cmd.Parameters.Add(memberCardNo);
                        cmd.Parameters.Add(memberPriceGroupCode);
                        cmd.Parameters.Add(manualtotaldiscpercent);
                        cmd.Parameters.Add(manualtotaldiscamount);
                        cmd.Parameters.Add(isdeleted);
                        cmd.Parameters.Add(isConcluded);

                        id.Value = transaction.Id;
                        transactionno.Value = transaction.TransactionNumber;
                        storeId.Value = transaction.Terminal.Store.Id;
                        terminalId.Value = transaction.Terminal.Id;
                        staffId.Value = transaction.Terminal.User.Id;
                        // Transaction type and the two price group codes are always written as
                        // empty strings, the currency factor as 1, and the deleted and concluded
                        // flags as 0, so every header Save writes is stored as not concluded.
                        transactiontype.Value = "";
                        receiptno.Value = transaction.ReceiptNumber;
                        // The date is written as text in invariant culture so the stored form does
                        // not depend on the device's culture; a missing BeginDateTime is stored as
                        // DateTime.MinValue's text, so the column is never left empty.
                        if (transaction.BeginDateTime != null)
                        {
                            beginDateTime.Value = (transaction.BeginDateTime.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            beginDateTime.Value = (DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
                        }
                        // Currency and business tax group come from the terminal's store, not from
                        // the transaction's lines.
                        currencyCode.Value = transaction.Terminal.Store.Currency.Id;
                        currencyFactor.Value = 1;
                        businessTaxCode.Value = transaction.Terminal.Store.TaxGroupId;
                        pricegroupcode.Value = "";
                        // Without a customer both customer id and discount group are empty
                        // strings; with one, CUSTDISCGROUP is filled from the customer's TaxGroup.
                        customerId.Value = transaction.Customer != null ? transaction.Customer.Id : "";
                        custDiscGroup.Value = transaction.Customer != null ? transaction.Customer.TaxGroup : "";
                        // The member card number is the loyalty contact's CardId, or an empty
                        // string when no loyalty contact is set.
                        memberCardNo.Value = transaction.LoyaltyContact != null ? transaction.LoyaltyContact.CardId : "";
                        memberPriceGroupCode.Value = "";
                        // The header keeps the total discount as its percentage and its amount
                        // including tax.
                        manualtotaldiscpercent.Value = transaction.TotalDiscount.Percentage;
                        manualtotaldiscamount.Value = transaction.TotalDiscount.AmountWithTax.Value;
                        isdeleted.Value = 0;
                        isConcluded.Value = 0;

                        cmd.ExecuteNonQuery();
                    }

                    //Insert into TRANSLINE
                    using (var cmd = conn.CreateCommand())
                    {
                        // One command writes all line rows; the same 28 parameter objects are
                        // reused for every row, and each of the three branches below sets all 28
                        // before ExecuteNonQuery, so no value carries over from the previous row.
                        // A new column must be set in every branch.
                        cmd.CommandText = sqlTransLine;

                        var id = new SqliteParameter("@ID", DbType.String);
                        var lineno = new SqliteParameter("@LINENO", DbType.String);
                        var linetype = new SqliteParameter("@LINETYPE", DbType.Int64);
                        var number = new SqliteParameter("@NUMBER", DbType.String);
                        var barcode = new SqliteParameter("@BARCODE", DbType.String);
                        var currencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        var variantcode = new SqliteParameter("@VARIANTCODE", DbType.String);
                        var uomid = new SqliteParameter("@UOMID", DbType.String);
                        var unitprice = new SqliteParameter("@NETPRICE", DbType.String);
                        var price = new SqliteParameter("@PRICE", DbType.String);
                        var quantity = new SqliteParameter("@QUANTITY", DbType.String);
                        var lineDiscountAmount = new SqliteParameter("@DISCOUNTAMOUNT", DbType.String);
                        var lineDiscountPercent = new SqliteParameter("@DISCOUNTPERCENT", DbType.String);
                        var netamount = new SqliteParameter("@NETAMOUNT", DbType.String);
                        var taxamount = new SqliteParameter("@TAXAMOUNT", DbType.String);
                        var taxproductcode = new SqliteParameter("@TAXPRODUCTCODE", DbType.String);
                        var taxbusinesscode = new SqliteParameter("@TAXBUSINESSCODE", DbType.String);
                        var cardorcustno = new SqliteParameter("@CARDORCUSTNO", DbType.String);
                        var manualDiscountPercent = new SqliteParameter("@MANUALDISCOUNTPERCENT", DbType.String);
                        var manualDiscountAmount = new SqliteParameter("@MANUALDISCOUNTAMOUNT", DbType.String);
                        var discInfoLine = new SqliteParameter("@DISCINFOLINE", DbType.String);
                        var totalDiscInfoLine = new SqliteParameter("@TOTALDISCINFOLINE", DbType.String);
                        var manualprice = new SqliteParameter("@MANUALPRICE", DbType.String);
                        var currencyfactor = new SqliteParameter("@CURRENCYFACTOR", DbType.String);
                        var isdeleted = new SqliteParameter("@ISDELETED", DbType.String);
                        var entrystatuslocal = new SqliteParameter("@ENTRYSTATUS_LOCAL", DbType.String);
                        var isReturnLine = new SqliteParameter("@ISRETURNLINE", DbType.String);
                        var eftTransactionId = new SqliteParameter("@EFTTRANSACTIONID", DbType.String);

                        cmd.Parameters.Add(id);
                        cmd.Parameters.Add(lineno);
                        cmd.Parameters.Add(linetype);
                        cmd.Parameters.Add(number);
                        cmd.Parameters.Add(barcode);
                        cmd.Parameters.Add(currencyCode);
                        cmd.Parameters.Add(variantcode);
                        cmd.Parameters.Add(uomid);
                        cmd.Parameters.Add(unitprice);
                        cmd.Parameters.Add(price);
                        cmd.Parameters.Add(quantity);
                        cmd.Parameters.Add(lineDiscountAmount);
                        cmd.Parameters.Add(lineDiscountPercent);
                        cmd.Parameters.Add(netamount);
                        cmd.Parameters.Add(taxamount);
                        cmd.Parameters.Add(taxproductcode);
                        cmd.Parameters.Add(taxbusinesscode);
                        cmd.Parameters.Add(cardorcustno);
                        cmd.Parameters.Add(manualDiscountPercent);
                        cmd.Parameters.Add(manualDiscountAmount);
                        cmd.Parameters.Add(discInfoLine);
                        cmd.Parameters.Add(totalDiscInfoLine);
                        cmd.Parameters.Add(manualprice);
                        cmd.Parameters.Add(currencyfactor);
                        cmd.Parameters.Add(isdeleted);
                        cmd.Parameters.Add(entrystatuslocal);
                        cmd.Parameters.Add(isReturnLine);
                        cmd.Parameters.Add(eftTransactionId);

                        // Transaction lines are numbered from 1, so index i reads line i + 1; a
                        // line that is neither a SaleLine nor an IncomeExpenseLine writes no row.
                        for (int i = 0; i < transaction.NumberOfTransactionLines; i++)
                        {
                            var line = transaction.GetTransactionLine(i + 1);
                            if (line is Domain.Transactions.SaleLine)
                            {
                                var sl = line as Domain.Transactions.SaleLine;

                                id.Value = transaction.Id;
                                lineno.Value = sl.LineNumber;
                                // Sale lines are stored with line type 0; the loader treats every
                                // type other than the published offer and income/expense types as
                                // an item line.
                                linetype.Value = 0;
                                number.Value = sl.Item.Id;
                                currencyCode.Value = transaction.Terminal.Store.Currency.Id;
                                uomid.Value = sl.Item.UnitOfMeasure != null ? sl.Item.UnitOfMeasure.Id : "";
                                // NETPRICE holds the unit price and PRICE the unit price with tax,
                                // and the manual discount columns below repeat the line discount's
                                // percentage and amount with tax.
                                unitprice.Value = sl.UnitPrice.Value;
                                price.Value = sl.UnitPriceWithTax.Value;
                                quantity.Value = sl.Quantity;
                                lineDiscountAmount.Value = sl.LineDiscount.AmountWithTax.Value;
                                lineDiscountPercent.Value = sl.LineDiscount.Percentage;
                                netamount.Value = sl.NetAmount.Value;
                                taxamount.Value = sl.TaxAmount.Value;
                                taxbusinesscode.Value = "";
                                // Prefers the loyalty card id, falls back to the customer id, and
                                // uses an empty string when neither a loyalty contact nor a
                                // customer is set.
                                cardorcustno.Value = transaction.LoyaltyContact != null ? transaction.LoyaltyContact.CardId : ((transaction.Customer != null ? transaction.Customer.Id : ""));
                                manualDiscountPercent.Value = sl.LineDiscount.Percentage;
                                manualDiscountAmount.Value = sl.LineDiscount.AmountWithTax.Value;
                                discInfoLine.Value = "";
                                totalDiscInfoLine.Value = "";
                                // The manual price column holds the unit price with tax as text
                                // only when the price was overridden, and is empty otherwise.
                                manualprice.Value = sl.PriceOverridden ? sl.UnitPriceWithTax.Value.ToString() : "";
                                currencyfactor.Value = 1;
                                isdeleted.Value = 0;
                                // Stored as 1 for a voided line and 0 otherwise; the loader turns
                                // an ES of 1 back into Voided.
                                entrystatuslocal.Value = sl.Voided ? 1 : 0; //entry status local
                                // Convert.ToInt32 on the bool stores 1 for a return line and 0
                                // otherwise.
                                isReturnLine.Value = Convert.ToInt32(sl.IsReturnLine);
                                eftTransactionId.Value = string.Empty;

                                // Barcode, variant and tax product group are only known for a
                                // RetailItem; other item types, and any of these three that is
                                // null, are stored as empty strings.
                                if (sl.Item is RetailItem)
                                {
                                    var item = sl.Item as RetailItem;
                                    barcode.Value = (item.Barcode != null ? item.Barcode.Id : "");
                                    variantcode.Value = (item.SelectedVariant != null ? item.SelectedVariant.Id : "");
                                    taxproductcode.Value = (item.TaxGroupId != null ? item.TaxGroupId : "");
                                }
                                else
                                {
                                    barcode.Value = "";
                                    variantcode.Value = "";
                                    taxproductcode.Value = "";
                                }

                                cmd.ExecuteNonQuery();
                            }
                            else if (line is IncomeExpenseLine)
                            {
                                var ie = line as IncomeExpenseLine;

                                id.Value = transaction.Id;
                                lineno.Value = ie.LineNumber;
                                // Uses the same enum value that the loader checks, so this row
                                // comes back as an income/expense line rather than an item line.
                                linetype.Value = ReplicateTransactionLine.TypeLine.IncomeExpenseAccount;
                                number.Value = ie.AccountNumber;
                                currencyCode.Value = transaction.Terminal.Store.Currency.Id;
                                uomid.Value = string.Empty;
                                // Income/expense rows carry only the account number, amount,
                                // voided flag and tender line reference; quantity is fixed at 1
                                // and every price, discount and tax column at zero.
                                unitprice.Value = 0m;
                                price.Value = 0m;
                                quantity.Value = 1;
                                lineDiscountAmount.Value = 0m;
                                lineDiscountPercent.Value = 0m;
                                netamount.Value = ie.Amount.Value;
                                taxamount.Value = 0m;
                                taxbusinesscode.Value = string.Empty;
                                cardorcustno.Value = string.Empty;
                                manualDiscountPercent.Value = 0m;
                                manualDiscountAmount.Value = 0m;
                                discInfoLine.Value = string.Empty;
                                totalDiscInfoLine.Value = string.Empty;
                                manualprice.Value = string.Empty;
                                currencyfactor.Value = 1;
                                isdeleted.Value = 0;
                                entrystatuslocal.Value = ie.Voided ? 1 : 0; //entry status local
                                isReturnLine.Value = 0; //IncomeExpenseLine can't be returned
                                barcode.Value = string.Empty;
                                variantcode.Value = string.Empty;
                                taxproductcode.Value = string.Empty;
                                eftTransactionId.Value = ie.TenderLineReference; //there is no specific tender line attribute

                                cmd.ExecuteNonQuery();
                            }
                        }

                        // Offer rows are written only when a loyalty contact has a non-empty list
                        // of published offers, and only the offers marked Selected get a row.
                        if (transaction.LoyaltyContact != null && 
                            transaction.LoyaltyContact.PublishedOffers != null &&
                            transaction.LoyaltyContact.PublishedOffers.Count > 0)
                        {
                            var offers = transaction.LoyaltyContact.PublishedOffers.Where(x => x.Selected).ToList();
                            // Offer rows are numbered after the last transaction line; with 3
                            // transaction lines and two selected offers they get line numbers 4
                            // and 5.
                            int offerLineNo = transaction.NumberOfTransactionLines + 1;
                            if (offers.Count > 0)
                            {
                                foreach (var offer in offers)
                                {
                                    id.Value = transaction.Id;
                                    lineno.Value = offerLineNo;
                                    linetype.Value = ReplicateTransactionLine.TypeLine.PublishedOffer;
                                    number.Value = offer.Id;

                                    // Besides id, line number, type and the offer's Id, every
                                    // column is blank or zero; the loader reads back only the
                                    // number of an offer row.
                                    currencyCode.Value = "";
                                    uomid.Value = "";
                                    unitprice.Value = 0;
                                    price.Value = 0;
                                    quantity.Value = 0;
                                    lineDiscountAmount.Value = 0;
                                    lineDiscountPercent.Value = 0;
                                    netamount.Value = 0;
                                    taxamount.Value = 0;
                                    taxbusinesscode.Value = "";
                                    cardorcustno.Value = "";
                                    manualDiscountPercent.Value = 0;
                                    manualDiscountAmount.Value = 0;
                                    discInfoLine.Value = "";
                                    totalDiscInfoLine.Value = "";
                                    manualprice.Value = 0;
                                    currencyfactor.Value = 0;
                                    isdeleted.Value = 0;
                                    entrystatuslocal.Value = "";
                                    isReturnLine.Value = 0;

                                    barcode.Value = "";
                                    variantcode.Value = "";
                                    taxproductcode.Value = "";
                                    eftTransactionId.Value = "";

                                    cmd.ExecuteNonQuery();
                                    offerLineNo++;
                                }
                            }
                        }
                    }

                    //Insert into TRANSDISCOUNTLINE
                    using (var cmd = conn.CreateCommand())
                    {
                        // Writes one row per discount applied to a sale line, reusing the 10
                        // parameter objects for every row.
                        cmd.CommandText = sqlTransDiscLine;

                        var id = new SqliteParameter("@ID", DbType.String);
                        var lineno = new SqliteParameter("@LINENO", DbType.String);
                        var no = new SqliteParameter("@NO", DbType.String);
                        var periodicdisctype = new SqliteParameter("@PERIODICDISCTYPE", DbType.String);
                        var description = new SqliteParameter("@DESCRIPTION", DbType.String);
                        var discounttype = new SqliteParameter("@DISCOUNTTYPE", DbType.String);
                        var periodicdiscgroup = new SqliteParameter("@PERIODICDISCGROUP", DbType.String);
                        var discountpercent = new SqliteParameter("@DISCOUNTPERCENT", DbType.String);
                        var discountamount = new SqliteParameter("@DISCOUNTAMOUNT", DbType.String);
                        var isdeleted = new SqliteParameter("@ISDELETED", DbType.String);

                        cmd.Parameters.Add(id);
                        cmd.Parameters.Add(lineno);
                        cmd.Parameters.Add(no);
                        cmd.Parameters.Add(periodicdisctype);
                        cmd.Parameters.Add(description);
                        cmd.Parameters.Add(discounttype);
                        cmd.Parameters.Add(periodicdiscgroup);
                        cmd.Parameters.Add(discountpercent);
                        cmd.Parameters.Add(discountamount);
                        cmd.Parameters.Add(isdeleted);

                        int discLineNo = 0;

                        // Only sale lines are visited, through GetSaleLine numbered from 1, so
                        // income/expense lines and offers never get discount rows.
                        for (int i = 0; i < transaction.NumberOfSaleLines; i++)
                        {
                            var line = transaction.GetSaleLine(i + 1);

                            // Within one line the order is line discount, total discount, then
                            // automatic discounts; a null line or total discount simply writes no
                            // row for that kind.
                            if (line.LineDiscount != null)
                            {
                                discLineNo++;

                                id.Value = transaction.Id;
                                lineno.Value = line.LineNumber;
                                no.Value = discLineNo;
                                periodicdisctype.Value = "";
                                description.Value = (line.LineDiscount).Description;
                                // DISCOUNTTYPE stores the integer value of DiscountType, which the
                                // loader compares against the same enum to rebuild the discount's
                                // type.
                                discounttype.Value = Convert.ToInt32(DiscountType.LineDiscount);
                                periodicdiscgroup.Value = "";
                                discountpercent.Value = (line.LineDiscount).Percentage;
                                discountamount.Value = (line.LineDiscount).AmountWithTax.Value;
                                isdeleted.Value = 0;

                                cmd.ExecuteNonQuery();
                            }

                            if (line.TotalDiscount != null)
                            {
                                discLineNo++;

                                id.Value = transaction.Id;
                                lineno.Value = line.LineNumber;
                                no.Value = discLineNo;
                                periodicdisctype.Value = "";
                                description.Value = (line.TotalDiscount).Description;
                                discounttype.Value = Convert.ToInt32(DiscountType.TotalDiscount);
                                periodicdiscgroup.Value = "";
                                discountpercent.Value = (line.TotalDiscount).Percentage;
                                discountamount.Value = (line.TotalDiscount).AmountWithTax.Value;
                                isdeleted.Value = 0;

                                cmd.ExecuteNonQuery();
                            }

                            // An empty AutomaticDiscounts list writes nothing; each automatic
                            // discount gets its own row and NO value, stored as PeriodicDiscount.
                            if (line.AutomaticDiscounts.Count > 0)
                            {
                                foreach (AutomaticDiscount disc in line.AutomaticDiscounts)
                                {
                                    discLineNo++;

                                    id.Value = transaction.Id;
                                    lineno.Value = line.LineNumber;
                                    no.Value = discLineNo;
                                    periodicdisctype.Value = "";
                                    description.Value = disc.Description;
                                    discounttype.Value = Convert.ToInt32(DiscountType.PeriodicDiscount);
                                    periodicdiscgroup.Value = "";
                                    discountpercent.Value = disc.Percentage;
                                    discountamount.Value = disc.AmountWithTax.Value;
                                    isdeleted.Value = 0;

                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }


                    //Insert into TRANSTENDERLINE
                    using (var cmd = conn.CreateCommand())
                    {
                        // Writes one row per tender line, voided ones included, reusing the 18
                        // parameter objects for every row.
                        cmd.CommandText = sqlTransTenderLine;

                        var id = new SqliteParameter("@ID", DbType.String);
                        var lineno = new SqliteParameter("@LINENO", DbType.String);
                        var tenderTypeId = new SqliteParameter("@TENDERTYPEID", DbType.String);
                        var terminalId = new SqliteParameter("@TERMINALID", DbType.String);
                        var storeId = new SqliteParameter("@STOREID", DbType.String);
                        var amount = new SqliteParameter("@AMOUNT", DbType.String);
                        var currencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        var voided = new SqliteParameter("@VOIDED", DbType.String);
                        var eftCardNumber = new SqliteParameter("@EFTCARDNUMBER", DbType.String);
                        var eftCardName = new SqliteParameter("@EFTCARDNAME", DbType.String);
                        var eftCardType = new SqliteParameter("@EFTCARDTYPE", DbType.String);
                        var eftAuthCode = new SqliteParameter("@EFTAUTHCODE", DbType.String);
                        var eftMessage = new SqliteParameter("@EFTMESSAGE", DbType.String);
                        var eftTransactionId = new SqliteParameter("@EFTTRANSACTIONID", DbType.String);
                        var eftVerificationMethod = new SqliteParameter("@EFTVERIFICATIONMETHOD", DbType.String);
                        var receiptInfoDict = new SqliteParameter("@RECEIPTINFODICT", DbType.String);
                        var trType = new SqliteParameter("@TRANSACTIONTYPE", DbType.String);
                        var authorizationStatus = new SqliteParameter("@AUTHORIZATIONSTATUS", DbType.String);

                        cmd.Parameters.Add(id);
                        cmd.Parameters.Add(lineno);
                        cmd.Parameters.Add(tenderTypeId);
                        cmd.Parameters.Add(terminalId);
                        cmd.Parameters.Add(storeId);
                        cmd.Parameters.Add(amount);
                        cmd.Parameters.Add(currencyCode);
                        cmd.Parameters.Add(voided);
                        cmd.Parameters.Add(eftCardNumber);
                        cmd.Parameters.Add(eftCardName);
                        cmd.Parameters.Add(eftCardType);
                        cmd.Parameters.Add(eftAuthCode);
                        cmd.Parameters.Add(eftMessage);
                        cmd.Parameters.Add(eftTransactionId);
                        cmd.Parameters.Add(eftVerificationMethod);
                        cmd.Parameters.Add(receiptInfoDict);
                        cmd.Parameters.Add(trType);
                        cmd.Parameters.Add(authorizationStatus);

                        foreach (var tl in transaction.TenderLines)
                        {
                            id.Value = transaction.Id;
                            lineno.Value = tl.LineNumber;
                            // Payment, its TenderType and its Amount's Currency are read for every
                            // tender line, so each line must carry a payment with all of them set.
                            tenderTypeId.Value = tl.Payment.TenderType.Id;
                            terminalId.Value = transaction.Terminal.Id;
                            storeId.Value = transaction.Terminal.Store.Id;
                            amount.Value = tl.Payment.Amount.Value;
                            currencyCode.Value = tl.Payment.Amount.Currency.Id;
                            // Convert.ToInt32 on the bool stores 1 for a voided tender line and 0
                            // otherwise.
                            voided.Value = Convert.ToInt32(tl.Voided);

                            // Card rows turn null text fields into empty strings, store the three
                            // enums as integers and keep the receipt info as serialized text; the
                            // loader casts AuthorizationStatus back and deserializes the receipt
                            // info.
                            if (tl.Payment is CardPayment)
                            {
                                var cardpayment = ((CardPayment)tl.Payment);
                                eftCardNumber.Value = cardpayment.CardNumber != null ? cardpayment.CardNumber : string.Empty;
                                eftCardName.Value = string.Empty;
                                eftCardType.Value = cardpayment.CardType != null ? cardpayment.CardType : string.Empty;
                                eftAuthCode.Value = cardpayment.AuthenticationCode != null ? cardpayment.AuthenticationCode : string.Empty;
                                eftMessage.Value = cardpayment.EFTMessage != null ? cardpayment.EFTMessage : string.Empty;
                                eftTransactionId.Value = cardpayment.EFTTransactionId != null ? cardpayment.EFTTransactionId : string.Empty;
                                eftVerificationMethod.Value = (int)cardpayment.EFTVerificationMethod;
                                trType.Value = (int)cardpayment.TransactionType;
                                authorizationStatus.Value = (int)cardpayment.AuthorizationStatus;
                                // These two lines only write the card payment's transaction type
                                // and authorization status to the console.
                                Console.WriteLine("TransactionType: " + (int)cardpayment.TransactionType + " " + cardpayment.TransactionType.ToString());
                                Console.WriteLine("AuthorizationStatus: " + (int)cardpayment.AuthorizationStatus + " " + cardpayment.AuthorizationStatus.ToString());
                                string serializedReceiptInfo = DictionarySerialization.Serialize(cardpayment.ReceiptInfo);
                                receiptInfoDict.Value = serializedReceiptInfo != null ? serializedReceiptInfo : string.Empty;
                            }
                            else
                            {
                                // Every payment that is not a CardPayment gets empty EFT text and
                                // zero for all integer EFT columns, so these rows look the same in
                                // those columns whatever kind of payment they hold.
                                eftCardNumber.Value = string.Empty;
                                eftCardName.Value = string.Empty;
                                eftCardType.Value = string.Empty;
                                eftAuthCode.Value = string.Empty;
                                eftMessage.Value = string.Empty;
                                eftTransactionId.Value = string.Empty;
                                eftVerificationMethod.Value = 0;
                                trType.Value = 0;
                                authorizationStatus.Value = 0;
                                Console.WriteLine("TransactionType: " + PaymentTransactionType.Unknown);
                                Console.WriteLine("AuthorizationStatus: " + authorizationStatus.Value.ToString());
                                receiptInfoDict.Value = string.Empty;
                            }

                            cmd.ExecuteNonQuery();
                        }
                    }

                    // Only this Commit makes the header, lines, discounts and tenders of this save
                    // visible together.
                    trans.Commit();
                }
                // Closing here is followed by the using block's dispose, which would also close
                // the connection.
                conn.Close();
            }
        }


        /// <summary>
        /// Removes every row stored for the transaction's id from TRANS, TRANSLINE,
        /// TRANSDISCOUNTLINE and TRANSTENDERLINE in one database transaction; an id with no rows
        /// deletes nothing and still commits.
        /// </summary>
        public void Delete(RetailTransaction transaction)
        {
            var sqlTrans = @"
				DELETE FROM TRANS WHERE ID=@ID;
				";

            var sqlTransLine = @"
				DELETE FROM TRANSLINE WHERE ID=@ID;
				";

            var sqlTransDiscLine = @"
				DELETE FROM TRANSDISCOUNTLINE WHERE ID=@ID;
				";

            var sqlTransTenderLine = @"
				DELETE FROM TRANSTENDERLINE WHERE ID=@ID;
				";

            // A single parameter object is added to all four commands below; its value is set
            // once, before the connection opens.
            var id = new SqliteParameter("@ID", DbType.String);

            id.Value = transaction.Id;

            using (var conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTrans;

                        cmd.Parameters.Add(id);

                        cmd.ExecuteNonQuery();
                    }

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTransLine;

                        cmd.Parameters.Add(id);

                        cmd.ExecuteNonQuery();
                    }

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTransDiscLine;

                        cmd.Parameters.Add(id);

                        cmd.ExecuteNonQuery();
                    }

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTransTenderLine;

                        cmd.Parameters.Add(id);

                        cmd.ExecuteNonQuery();
                    }

                    trans.Commit();
                }
                conn.Close();
            }
        }


        /// <summary>
        /// Writes one TRANSHISTORY row with the transaction's id, number, store, terminal and begin
        /// date, in its own connection and database transaction; INSERT OR REPLACE replaces a row
        /// that conflicts with it under the table's constraints.
        /// </summary>
        public void SaveToTransactionHistory(RetailTransaction transaction)
        {
            var sqlTransHistory = @"
				INSERT OR REPLACE INTO TRANSHISTORY 
				VALUES
				(@ID,@TRANSACTIONNO,@STOREID,@TERMINALID,@TRANSDATE)
				";

            using (var conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTransHistory;

                        var id = new SqliteParameter("@ID", DbType.String);
                        var transactionno = new SqliteParameter("@TRANSACTIONNO", DbType.String);
                        var storeId = new SqliteParameter("@STOREID", DbType.String);
                        var terminalId = new SqliteParameter("@TERMINALID", DbType.String);
                        var beginDateTime = new SqliteParameter("@TRANSDATE", DbType.String);

                        cmd.Parameters.Add(id);
                        cmd.Parameters.Add(transactionno);
                        cmd.Parameters.Add(storeId);
                        cmd.Parameters.Add(terminalId);
                        cmd.Parameters.Add(beginDateTime);

                        id.Value = transaction.Id;
                        transactionno.Value = transaction.TransactionNumber;
                        storeId.Value = transaction.Terminal.Store.Id;
                        terminalId.Value = transaction.Terminal.Id;
                        // BeginDateTime is bound as it is here, not formatted with invariant
                        // culture as Save does for TRANS; GetTransactionHistory reads this column
                        // back as a string.
                        beginDateTime.Value = transaction.BeginDateTime;

                        cmd.ExecuteNonQuery();
                    }

                    trans.Commit();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Empties TRANSHISTORY completely, with no filter, inside a database transaction.
        /// </summary>
        public void DeleteTransactionHistory()
        {
            string sqlTransHistory = "DELETE FROM TRANSHISTORY;";

            using (var conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTransHistory;

                        cmd.ExecuteNonQuery();
                    }

                    trans.Commit();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Returns all TRANSHISTORY rows ordered by ROWID descending, so the most recently inserted
        /// rows come first; an empty table gives an empty list.
        /// </summary>
        public List<TransactionHistoryDTO> GetTransactionHistory()
        {
            List<TransactionHistoryDTO> transactionList = new List<TransactionHistoryDTO>();

            var sqlTransHistory = "SELECT * FROM TRANSHISTORY ORDER BY ROWID DESC";

            using (var conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sqlTransHistory;
                    // The connection is opened only after the command text is set and just before
                    // the reader runs; the using blocks dispose reader, command and connection in
                    // reverse order.
                    conn.Open();

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var transaction = new TransactionHistoryDTO();
                            // These direct string casts expect each column to hold text; a NULL
                            // value in any of them makes the cast throw.
                            transaction.TransactionId = (string)reader["ID"];
                            transaction.TransactionNumber = (string)reader["TRANSACTIONNO"];
                            transaction.StoreId = (string)reader["STOREID"];
                            transaction.TerminalId = (string)reader["TERMINALID"];
                            string datetime = (string)reader["TRANSDATE"];
                            // An empty or missing date leaves TransactionDateTime at its default;
                            // otherwise Convert.ToDateTime parses the text with the current
                            // culture.
                            if (!string.IsNullOrEmpty(datetime))
                            {
                                transaction.TransactionDateTime = Convert.ToDateTime(datetime);
                            }

                            transactionList.Add(transaction);
                        }
                    }
                }
            }

            return transactionList;
        }


        /// <summary>
        /// Writes one tender line, with the given transaction id, to TENDERHISTORY in its own
        /// connection and database transaction. Terminal, store and staff come from the payment
        /// itself, whereas Save takes terminal and store from the transaction's terminal.
        /// </summary>
        public void SaveTenderLineToTenderHistory(string retailTransactionId, Domain.Transactions.TenderLine tenderLine)
        {
            var sqlTransHistory = @"
				INSERT OR REPLACE INTO TENDERHISTORY 
				VALUES
				(@ID,@TRANSACTIONID,@LINENO,@TENDERTYPEID,@TERMINALID,@STOREID,@STAFFID,@AMOUNT,@CURRENCYCODE,@VOIDED,
					@EFTCARDNUMBER,@EFTCARDNAME,@EFTCARDTYPE,@EFTAUTHCODE,@EFTMESSAGE,@EFTTRANSACTIONID,@EFTVERIFICATIONMETHOD,@RECEIPTINFODICT,@AUTHORIZATIONSTATUS,@UTCDATETIME,@PAYMENTTRANSACTIONTYPE)
				";

            using (var conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlTransHistory;

                        var id = new SqliteParameter("@ID", DbType.Int64);
                        var transactionid = new SqliteParameter("@TRANSACTIONID", DbType.String);
                        var lineno = new SqliteParameter("@LINENO", DbType.String);
                        var tenderTypeId = new SqliteParameter("@TENDERTYPEID", DbType.String);
                        var terminalId = new SqliteParameter("@TERMINALID", DbType.String);
                        var storeId = new SqliteParameter("@STOREID", DbType.String);
                        var staffId = new SqliteParameter("@STAFFID", DbType.String);
                        var amount = new SqliteParameter("@AMOUNT", DbType.String);
                        var currencyCode = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        var voided = new SqliteParameter("@VOIDED", DbType.String);
                        var eftCardNumber = new SqliteParameter("@EFTCARDNUMBER", DbType.String);
                        var eftCardName = new SqliteParameter("@EFTCARDNAME", DbType.String);
                        var eftCardType = new SqliteParameter("@EFTCARDTYPE", DbType.String);
                        var eftAuthCode = new SqliteParameter("@EFTAUTHCODE", DbType.String);
                        var eftMessage = new SqliteParameter("@EFTMESSAGE", DbType.String);
                        var eftTransactionId = new SqliteParameter("@EFTTRANSACTIONID", DbType.String);
                        var eftVerificationMethod = new SqliteParameter("@EFTVERIFICATIONMETHOD", DbType.String);
                        var receiptInfoDict = new SqliteParameter("@RECEIPTINFODICT", DbType.String);
                        var authorizationStatus = new SqliteParameter("@AUTHORIZATIONSTATUS", DbType.String);
                        var utcdatetime = new SqliteParameter("@UTCDATETIME", DbType.String);
                        var paymentTransactionType = new SqliteParameter("@PAYMENTTRANSACTIONTYPE", DbType.String);

                        cmd.Parameters.Add(id);
                        cmd.Parameters.Add(transactionid);
                        cmd.Parameters.Add(lineno);
                        cmd.Parameters.Add(tenderTypeId);
                        cmd.Parameters.Add(terminalId);
                        cmd.Parameters.Add(storeId);
                        cmd.Parameters.Add(staffId);
                        cmd.Parameters.Add(amount);
                        cmd.Parameters.Add(currencyCode);
                        cmd.Parameters.Add(voided);
                        cmd.Parameters.Add(eftCardNumber);
                        cmd.Parameters.Add(eftCardName);
                        cmd.Parameters.Add(eftCardType);
                        cmd.Parameters.Add(eftAuthCode);
                        cmd.Parameters.Add(eftMessage);
                        cmd.Parameters.Add(eftTransactionId);
                        cmd.Parameters.Add(eftVerificationMethod);
                        cmd.Parameters.Add(receiptInfoDict);
                        cmd.Parameters.Add(authorizationStatus);
                        cmd.Parameters.Add(utcdatetime);
                        cmd.Parameters.Add(paymentTransactionType);

                        transactionid.Value = retailTransactionId;
                        lineno.Value = tenderLine.LineNumber;
                        tenderTypeId.Value = tenderLine.Payment.TenderType.Id;
                        terminalId.Value = tenderLine.Payment.TerminalId;
                        storeId.Value = tenderLine.Payment.StoreId;
                        staffId.Value = tenderLine.Payment.StaffId;
                        amount.Value = tenderLine.Payment.Amount.Value;
                        currencyCode.Value = tenderLine.Payment.Amount.Currency.Id;
                        voided.Value = Convert.ToInt32(tenderLine.Voided);
                        // The payment's time is converted to UTC and written as invariant-culture
                        // text, so the stored value does not depend on the device's time zone or
                        // culture.
                        utcdatetime.Value = tenderLine.Payment.DateTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture);

                        // Card and non-card payments are mapped as in Save, with
                        // PAYMENTTRANSACTIONTYPE holding the card transaction type as an integer
                        // and 0 for other payments.
                        if (tenderLine.Payment is CardPayment)
                        {
                            var cardpayment = (CardPayment)tenderLine.Payment;
                            eftCardNumber.Value = cardpayment.CardNumber != null ? cardpayment.CardNumber : string.Empty;
                            eftCardName.Value = string.Empty;
                            eftCardType.Value = cardpayment.CardType != null ? cardpayment.CardType : string.Empty;
                            eftAuthCode.Value = cardpayment.AuthenticationCode != null ? cardpayment.AuthenticationCode : string.Empty;
                            eftMessage.Value = cardpayment.EFTMessage != null ? cardpayment.EFTMessage : string.Empty;
                            eftTransactionId.Value = cardpayment.EFTTransactionId != null ? cardpayment.EFTTransactionId : string.Empty;
                            eftVerificationMethod.Value = (int)cardpayment.EFTVerificationMethod;
                            authorizationStatus.Value = (int)cardpayment.AuthorizationStatus;
                            paymentTransactionType.Value = (int)cardpayment.TransactionType;

                            string serializedReceiptInfo = DictionarySerialization.Serialize(cardpayment.ReceiptInfo);
                            receiptInfoDict.Value = serializedReceiptInfo != null ? serializedReceiptInfo : string.Empty;
                        }
                        else
                        {
                            eftCardNumber.Value = string.Empty;
                            eftCardName.Value = string.Empty;
                            eftCardType.Value = string.Empty;
                            eftAuthCode.Value = string.Empty;
                            eftMessage.Value = string.Empty;
                            eftTransactionId.Value = string.Empty;
                            eftVerificationMethod.Value = 0;
                            authorizationStatus.Value = 0;
                            paymentTransactionType.Value = 0;

                            receiptInfoDict.Value = string.Empty;
                        }

                        cmd.ExecuteNonQuery();
                    }

                    trans.Commit();
                }

                conn.Close();
            }
        }


        /// <summary>
        /// Removes the history entry through TenderHistoryProvider.Delete, which receives only the
        /// tender line's LineNumber, on a Connection disposed when the call ends.
        /// </summary>
        public void RemoveTenderLineFromTenderHistory(string retailTransactionId, Domain.Transactions.TenderLine tenderLine)
        {
            using (var connection = new Connection())
            {
                var provider = new TenderHistoryProvider();
                provider.Delete(connection, tenderLine.LineNumber);
            }
        }

        /// <summary>
        /// Hands a per-call Connection to TenderHistoryProvider.DeleteAll and disposes it
        /// afterwards.
        /// </summary>
        public void DeleteTenderHistory()
        {
            using (var connection = new Connection())
            {
                var provider = new TenderHistoryProvider();
                provider.DeleteAll(connection);
            }
        }

        /// <summary>
        /// Returns the provider's list of tender history lines; the Connection is disposed once the
        /// list has been returned from the provider.
        /// </summary>
        public List<TenderHistoryDTO> GetTenderHistory()
        {
            using (var connection = new Connection())
            {
                var provider = new TenderHistoryProvider();
                return provider.GetTenderHistoryLines(connection);
            }
        }
        #region offline transaction storage implementation

        /// <summary>
        /// Stores the offline transaction through OfflineRetailTransactionProvider.Save on a
        /// per-call Connection, always passing true as the last argument.
        /// </summary>
        public void PostOffLineTransaction(OffLineTransaction transaction)
        {
            var provider = new OfflineRetailTransactionProvider();
            using (var connection = new Connection())
            {
                provider.Save(connection, transaction, true);
            }
        }

        /// <summary>
        /// Updates the e-mail of a stored offline transaction, or, when none exists with this id,
        /// saves a new OffLineTransaction built from the retail transaction with the e-mail set.
        /// The offline methods below follow the same connection rule: a context's connection is
        /// borrowed and left open, while a connection created here is disposed at the end.
        /// </summary>
        public void UpdateTransactionEmail(RetailTransaction transaction, string email, global::Domain.ILocalServiceContext context=null)
        {
            var provider = new OfflineRetailTransactionProvider();
            // A supplied context must be a ServiceContext, since it is cast to one to borrow its
            // Connection; otherwise the cast throws.
            var connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            if (provider.Exists(connection, transaction.Id))
                provider.UpdateEmail(connection, transaction.Id, email);
            else
            {
                provider.Save(connection, new OffLineTransaction(transaction, true, false) { Email = email }, true);
            }
            if (context == null)
                connection.Dispose();
        }
        /// <summary>
        /// Marks the offline transaction with this id as having had its e-mail sent, using the
        /// context's connection or a per-call one.
        /// </summary>
        public void MarkOffLineTransactionEmailAsSent(string transactionID, global::Domain.ILocalServiceContext context = null)
        {
            var provider = new OfflineRetailTransactionProvider();
            var connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            provider.MarkEmailAsSent(connection, transactionID);
            if (context == null)
                connection.Dispose();
        }
        /// <summary>
        /// Marks the offline transaction as posted and passes the new id and transaction number to
        /// the provider along with the local id.
        /// </summary>
        public void MarkOffLineTransactionAsPosted(string transactionID, string newID, string newTransactionNumber, global::Domain.ILocalServiceContext context = null)
        {
            var provider = new OfflineRetailTransactionProvider();
            var connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            provider.MarkAsPosted(connection, transactionID, newID, newTransactionNumber);
            if (context == null)
                connection.Dispose();
        }
        /// <summary>
        /// Returns the provider's count of stored offline transactions; a per-call connection is
        /// disposed before the count is returned.
        /// </summary>
        public long GetOffLineTransactonCount(global::Domain.ILocalServiceContext context = null)
        {
            var provider = new OfflineRetailTransactionProvider();
            var connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            var count = provider.Count(connection);
            if (context == null)
                connection.Dispose();
            return count;
        }        
        /// <summary>
        /// Unlike the overload taking a RetailTransaction, this one does not check Exists and never
        /// inserts; it only passes the id and e-mail to UpdateEmail.
        /// </summary>
        public void UpdateTransactionEmail(string transactionID, string email, global::Domain.ILocalServiceContext context = null)
        {
            var provider = new OfflineRetailTransactionProvider();
            var connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            provider.UpdateEmail(connection, transactionID, email);
            if (context == null)
                connection.Dispose();
        }
        /// <summary>
        /// Returns the provider's first offline transaction, passing the recursive flag through
        /// unchanged.
        /// </summary>
        public OffLineTransaction GetFirstOffLineTransaction(bool recursive, global::Domain.ILocalServiceContext context = null)
        {
            var provider = new OfflineRetailTransactionProvider();
            var connection = context == null ? new Connection() : ((ServiceContext)context).Connection;
            var transaction = provider.GetFirst(connection, recursive);
            if (context == null)
                connection.Dispose();
            return transaction;
        }
        /// <summary>
        /// Deletes the offline transaction with this id through the provider, passing the recursive
        /// flag through unchanged.
        /// </summary>
        public void DeleteOffLineTransaction(string id, bool recursive, global::Domain.ILocalServiceContext context = null)
        {
            var provider = new OfflineRetailTransactionProvider();
            var connection = context == null ? new Connection() : ((ServiceContext)context).Connection ;
            provider.Delete(connection, id, recursive);
            if (context == null)
                connection.Dispose();            
        }
        #endregion
    }
}
