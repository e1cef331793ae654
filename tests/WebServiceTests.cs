/*
 * Runs the web-service repositories against the back office with sales built the way the app
 * builds them. It covers remote calculation, posting, suspend and recall, journals, training mode,
 * contacts, price and stock reads, and registration. One TransactionService works over the SQLite
 * repository, and each remote step takes the remote repository as an argument. The same service
 * therefore drives both local and back-office calls.
 */
using System;
using System.Globalization;
using System.Linq;
using Infrastructure.Data.WS;
using Infrastructure.Data.WS.Contacts;
using Infrastructure.Replication;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Utils;
using Plugin.Settings;
using Xunit;
using SQLiteItemRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items.ItemRepository;
using SQLiteTerminalRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals.TerminalRepository;
using SQLiteTransactionRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions.TransactionRepository;
using WSItemRepository = Infrastructure.Data.WS.Items.ItemRepository;
using TrainingTransactionRepository = Infrastructure.Data.WS.Transactions.TrainingTransactionRepository;
using WSTransactionRepository = Infrastructure.Data.WS.Transactions.TransactionRepository;

namespace Tests
{
    /// <summary>
    /// The web-service repositories against the back office stand-in (seeded afresh for each test), with sales built as the
    /// app builds them: on terminal P0001 of store S0001, replicated into the app's SQLite database.
    /// </summary>
    public class WebServiceTests : TestHome
    {
        /// <summary>
        /// Bound to the local repository. The remote calls below receive the repository to use.
        /// </summary>
        private readonly TransactionService transactionService = new TransactionService(new SQLiteTransactionRepository());
        private readonly WSTransactionRepository remoteTransactionRepository = new WSTransactionRepository();
        private readonly TerminalRepository remoteTerminalRepository = new TerminalRepository();
        private readonly Terminal terminal;

        public WebServiceTests()
        {
            // Replication runs at the start of each test, so the terminal read next and the items
            // looked up by id come from the back office's seeded data.
            new Main("").ReplicateAll("S0001", "P0001", true, 0);
            terminal = new SQLiteTerminalRepository().GetTerminal("P0001");
            terminal.User = new User("101");
        }

        /// <summary>
        /// A sale of two coffee beans (19.90 each, 25% VAT) with a 10% line discount.
        /// </summary>
        private RetailTransaction CoffeeSale()
        {
            var transaction = transactionService.CreateRetailTransaction(terminal);
            var coffee = new ItemService(new SQLiteItemRepository()).GetRetailItemById("10010", "");
            transactionService.AddItemToRetailTransaction(transaction, coffee, 2);
            // Worked numbers: 2 × 19.90 = 39.80, and 10% off is 3.98, leaving 35.82 with tax. At
            // 25% VAT the tax is 35.82 × 25 / 125 = 7.164, which the first test checks as 7.16.
            transaction.SetLineDiscountPercentage(1, 10M);
            return transaction;
        }

        [Fact]
        public void CalcThenPost_FindsTheSaleByReceiptNumberAndInTheContactsTransactions()
        {
            var transaction = CoffeeSale();
            // Attaching the card 1000001 contact is what later puts the posted sale among that
            // contact's transactions.
            transaction.AddLoyaltyContact(new ContactRepository().GetLoyaltyContactByCardId("1000001"), true);

            var calculated = transactionService.CalculateRetailTransactionRemotely(remoteTransactionRepository, transaction).Transaction;
            Assert.Equal(35.82M, calculated.NetAmountWithTax.Value);
            Assert.Equal(7.16M, calculated.TaxAmount.Value);
            Assert.Equal(3.98M, calculated.GetSaleLine(1).DiscountAmountWithTax.Value);

            // Posting the calculated sale gives it a receipt number, the key the next two lookups
            // use.
            var posted = transactionService.PostRetailTransactionRemotely(remoteTransactionRepository, remoteTerminalRepository, calculated).Transaction;
            Assert.False(string.IsNullOrEmpty(posted.ReceiptNumber));

            var found = transactionService.GetTransactionByReceiptNumber(remoteTransactionRepository, posted.ReceiptNumber);
            Assert.Equal(35.82M, found.Amount);
            Assert.Contains(new ContactRepository().GetLoyaltyContactByCardId("1000001").Transactions, t => t.ReceiptNumber == posted.ReceiptNumber);
        }

        /// <summary>
        /// Runs the call as on a device whose culture writes decimals with a comma.
        /// </summary>
        private static T OnCommaDecimalDevice<T>(Func<T> call)
        {
            // The culture is swapped only around the call and restored in finally, even when the
            // call throws.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                return call();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void OnACommaDecimalDevice_TheCurrencyTenderKeepsItsRateAndTheHospTotalDiscountItsAmount()
        {
            var transaction = CoffeeSale();
            var currencies = new CurrencyService(new CurrencyRepository());
            // Ten GBP on tender 6, with the GBP rate from the replicated data. The check below
            // shows its 0.85 factor comes back unchanged when the call runs under de-DE.
            transaction.AddCurrencyTenderLine(new CurrencyPayment
            {
                Amount = new Money(10M, currencies.GetCurrency("GBP")),
                TenderType = new TenderTypeRepository().GetTenderById("6", "S0001"),
                StoreId = "S0001",
                TerminalId = "P0001",
                StaffId = "101",
                Currency = currencies.GetCurrency("GBP"),
                CurrencyExchRate = currencies.GetCurrencyExchRate("GBP")
            });

            var calculated = OnCommaDecimalDevice(() => transactionService.CalculateRetailTransactionRemotely(remoteTransactionRepository, transaction).Transaction);
            Assert.Equal(0.85M, ((CurrencyPayment)calculated.TenderLines.Single().Payment).CurrencyExchRate.CurrencyFactor);

            // A hosp order: table 7 with one cover, one coffee at 19.90 and a total discount of
            // 2.50, also calculated under de-DE.
            var table = transactionService.CreateHospTransaction(terminal, new DiningTable("7") { NumberOfCovers = 1, SeatingCapacity = 2 }, new HospType("DINEIN"));
            transactionService.AddItemToHospTransaction(table, new Product("10010") { UnitPrice = 19.90M }, 1, 1);
            table.SetTotalDiscountAmount(2.50M, true, false);
            var order = OnCommaDecimalDevice(() => remoteTransactionRepository.HospTransactionCalc(table).Transaction);
            Assert.Equal(2.50M, order.TotalDiscount.AmountWithTax.Value);
        }

        [Fact]
        public void JournalOfAPostedSale_WhoseFirstItemIsFree_TakesTheTaxOfTheOthers()
        {
            var transaction = CoffeeSale();
            // The 100% discount makes the first line free, and the coffee added next becomes a
            // second line at 19.90.
            transaction.SetLineDiscountPercentage(1, 100M);
            var coffee = new ItemService(new SQLiteItemRepository()).GetRetailItemById("10010", "");
            transactionService.AddItemToRetailTransaction(transaction, coffee, 1);
            var calculated = transactionService.CalculateRetailTransactionRemotely(remoteTransactionRepository, transaction).Transaction;
            // Cash for exactly the balance left after calculation, 19.90, so the sale can be
            // posted.
            calculated.AddTenderLine(new CashPayment
            {
                Amount = new Money(calculated.BalanceAmount.Value, calculated.BalanceAmount.Currency),
                TenderType = new TenderTypeRepository().GetTenderById("1", "S0001"),
                StoreId = "S0001",
                TerminalId = "P0001",
                StaffId = "101"
            });
            var posted = transactionService.PostRetailTransactionRemotely(remoteTransactionRepository, remoteTerminalRepository, calculated).Transaction;

            var journal = transactionService.GetJournalTransaction(remoteTransactionRepository, "S0001", "P0001", posted.ReceiptNumber);

            // Net amounts without tax: 0 for the free line and 19.90 / 1.25 = 15.92 for the other.
            Assert.Equal(new[] { 0M, 15.92M }, journal.SaleLines.Select(l => l.NetAmount.Value));
            // The tender's tax share follows the only taxed line: (19.90 − 15.92) / 19.90 = 3.98 /
            // 19.90 = 0.2.
            Assert.Equal(0.2M, journal.TenderLines.Single().TAXPercentage);
        }

        [Fact]
        public void SuspendedSale_IsListedAndRecalledOnce()
        {
            // "Table 4" is the key that both the listing and the recall use.
            transactionService.SuspendRetailTransactionRemotely(remoteTransactionRepository, remoteTerminalRepository, CoffeeSale(), "Table 4");

            var suspended = transactionService.GetAllSuspendedTransactions(remoteTransactionRepository, "S0001").Single();
            Assert.Equal(("Table 4", 35.82M), (suspended.Id, suspended.Amount));

            var recalled = transactionService.GetSavedRetailTransactionRemotely(remoteTransactionRepository, "Table 4", terminal);
            Assert.Equal(("10010", 2M), (recalled.GetSaleLine(1).Item.Id, recalled.GetSaleLine(1).Quantity));
            Assert.Equal(35.82M, recalled.NetAmountWithTax.Value);

            // The first recall takes the sale out, so a second recall of the same id throws.
            Assert.Throws<SuspendedTransactionNotFoundException>(() => transactionService.GetSavedRetailTransactionRemotely(remoteTransactionRepository, "Table 4", terminal));
        }

        [Fact]
        public void TrainingSale_IsCalculatedByTheBackOfficeButNeverReachesIt()
        {
            var training = new TrainingTransactionRepository();
            transactionService.SuspendRetailTransactionRemotely(training, remoteTerminalRepository, CoffeeSale(), "Training 1");
            // The suspend went to the training repository, so the real back office lists nothing.
            Assert.Empty(transactionService.GetAllSuspendedTransactions(remoteTransactionRepository, "S0001"));

            var recalled = transactionService.GetSavedRetailTransactionRemotely(training, "Training 1", terminal);
            var posted = transactionService.PostRetailTransactionRemotely(training, remoteTerminalRepository, recalled).Transaction;

            Assert.Equal(35.82M, posted.NetAmountWithTax.Value);
            // The training post still comes back calculated at 35.82, yet the store's latest
            // transactions stay empty.
            Assert.Empty(transactionService.GetLatestTransactions(remoteTransactionRepository, "S0001", "P0001", 0, true, true));
        }

        [Fact]
        public void ContactSearchAndCreate_NewContactGetsACardItIsFoundBy()
        {
            var contacts = new ContactRepository();
            Assert.Equal("1000001", contacts.ContactSearch(ContactSearchType.Name, "Miller").Single().CardId);

            // The back office gives the new contact a card id, and a lookup by that card finds it.
            var created = contacts.CreateLoyaltyContact(new LoyaltyContact() { UserName = "tom", Email = "tom@example.com", FirstName = "Tom", LastName = "Hart" });
            Assert.Equal("Hart", contacts.GetLoyaltyContactByCardId(created.CardId).LastName);

            // A second contact with the same email is refused, with the ERROR_CONTACT_CREATE code.
            var again = Assert.Throws<UIException>(() => contacts.CreateLoyaltyContact(new LoyaltyContact() { UserName = "tom2", Email = "tom@example.com" }));
            Assert.Equal(UIErrorMsgCode.ERROR_CONTACT_CREATE, again.ErrorMsgCode);
        }

        [Fact]
        public void PriceCheckAndStock_AreReadFromTheBackOffice()
        {
            var items = new WSItemRepository();
            var coffee = new ItemService(new SQLiteItemRepository()).GetRetailItemById("10010", "");

            Assert.Equal(19.90M, items.RetailItemPriceCheck(coffee, terminal));
            // The stock read returns a single row for item 10010: inventory 40 and expected stock
            // 20.
            var stock = items.RetailItemsInStockGet("S0001", "P0001", "10010", "", 0).Single();
            Assert.Equal((40M, 20M), (stock.QtyInventory, stock.QtyExpectedStock));
        }

        [Fact]
        public void Registration_IsRefused_AndAnOldKeyIsDropped()
        {
            CrossSettings.Current.AddOrUpdateValue("LicenceKey", "old key");

            Licence.RegisterDevice("P0001", "POS-device-P0001");

            // The old key was saved first. After the refused registration the device checks as
            // NoLicence, so that key no longer counts.
            Assert.Equal(Licence.LicenceStatus.NoLicence, Licence.IsValidLicense("POS-device-P0001"));
        }
    }
}
