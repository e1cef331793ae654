/*
 * Seeds the on-device database through the import repositories and reads it back through the
 * repositories and services the app reads with, across master data, transactions and settings.
 * xUnit builds a new instance for every test, so the constructor's DB.CreateTables call runs once
 * per test, after the TestHome base constructor has pointed HOME at that test's own folder. Tests
 * that need rows call ImportStore, and ImportItems after it when items matter. The transaction
 * tests share Sale, which builds the same sale on the terminal LoggedInTerminal returns. Tests
 * that change the culture or TZ put the old value back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Currencies.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Terminals.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Domain.Users.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Users;
using Xunit;
using Mask = DordaVia.Contracts.Data.Inventory.Replication.BarcodeMask;
using MaskSegment = DordaVia.Contracts.Data.Inventory.Replication.BarcodeMaskSegment;
using ItemUOM = DordaVia.Contracts.Data.Inventory.Replication.ItemUOM;
using PublishedOffer = MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons.PublishedOffer;
using Terminal = MelriVik.Mobile.POS.Core.Domain.Terminals.Terminal;

namespace Tests
{
    /// <summary>
    /// The on-device database: rows written by the import repositories as replication writes them, read back through the
    /// repositories the app reads with. Store S0001 sells in EUR; item 40020 (coffee, VAT 25%) comes in PCS at 12.50 and in
    /// BOX at 70.00, in the variants LIGHT and DARK; barcode 5701234567899 is a box of dark coffee.
    /// </summary>
    public class SqliteTests : TestHome
    {
        /// <summary>
        /// The one store id that the seeded rows and the store-scoped reads below both use, so
        /// change them together.
        /// </summary>
        private const string StoreId = "S0001";

        public SqliteTests()
        {
            // The base constructor runs before this one, so this call already runs inside the
            // fresh HOME folder.
            DB.CreateTables(StoreId);
        }

        /// <summary>
        /// Seeds the store side: EUR and USD with one USD rate, store S0001 with cu EUR and tg DOM,
        /// terminal T01, one tax row, three tender types with their store rows, and USD tied to
        /// tender 7. The terminal, tender-type and currency tests read only these rows.
        /// </summary>
        private static void ImportStore()
        {
            // The currency test reads EUR's RA of 0.05 back as RoundOffAmount and its CS back as
            // CurrencySuffix.
            new CurrencyImportRepository().Save(new List<DordaVia.Contracts.Data.POS.Currency>
            {
                new DordaVia.Contracts.Data.POS.Currency { CC = "EUR", Des = "Euro", RS = 0.01, RTS = 0, RA = 0.05, RTA = 0, Sym = "€", CP = "", CS = " EUR" },
                new DordaVia.Contracts.Data.POS.Currency { CC = "USD", Des = "US Dollar", RS = 0.01, RA = 0.01, Sym = "$", CP = "$", CS = "" }
            });
            new CurrencyExchRateImportRepository().Save(new List<DordaVia.Contracts.Data.POS.CurrencyExchRate>
            {
                new DordaVia.Contracts.Data.POS.CurrencyExchRate { CC = "USD", SD = new DateTime(2026, 1, 1), CF = 1.08 }
            });
            new StoreImportRepository().Save(new List<DordaVia.Contracts.Data.POS.Store>
            {
                new DordaVia.Contracts.Data.POS.Store { Id = StoreId, Name = "Harbour Street", Street = "Harbour Street 1", ZC = "1000", City = "Port", Co = "", st = "", Con = "DK", ph = "5550100", cu = "EUR", cn = "da-DK", FP = "", tg = "DOM", dca = "" }
            });
            new TerminalImportRepository().Save(new List<DordaVia.Contracts.Data.POS.Terminal>
            {
                new DordaVia.Contracts.Data.POS.Terminal { Id = "T01", Na = "Till 1", Si = StoreId, EFSI = "", sftTI = "", HP = "", VP = "", FP = "", HTF = "", DHT = "" }
            });
            new TaxSetupImportRepository().Save(new List<TaxSetup> { new TaxSetup { BTG = "DOM", PTG = "VAT25", TP = 25 } });
            // Tender ids are strings, so the lookups below pass "1", "3" and "7".
            new TenderTypeImportRepository().Save(new List<ReplTenderType>
            {
                new ReplTenderType { Id = "1", Nam = "Cash", DF = 0 },
                new ReplTenderType { Id = "3", Nam = "Card", DF = 1 },
                new ReplTenderType { Id = "7", Nam = "Dollars", DF = 0 }
            });
            // Tender 1 has Fun 0 and reads back as TenderTypeFunction.Cash. Tender 3 has Fun 1 and
            // is what GetTenderType(Card) finds. Every row sets CTI to 1, and the card's
            // ChangeTenderType comes back as Cash. Card is the only row without AOT set, and its
            // AllowOverTendering reads false.
            new StoreTenderTypeImportRepository().Save(new List<StoreTenderType>
            {
                new StoreTenderType { Si = StoreId, Tti = "1", Nam = "Cash", Fun = 0, Cr = "", CTI = "1", AMTI = "1", AV = true, AOT = true, AUT = true, VOMP = true },
                new StoreTenderType { Si = StoreId, Tti = "3", Nam = "Card", Fun = 1, Cr = "", CTI = "1", AMTI = "1", AV = true, AUT = true, VOMP = true },
                new StoreTenderType { Si = StoreId, Tti = "7", Nam = "Dollars", Fun = 0, Cr = "", CTI = "1", AMTI = "1", AOT = true, VOMP = true, FC = true }
            });
            // GetTenderTypeIdByCurrencyCode("USD") and GetStoreTenderTypeCurrencies both read this
            // single row.
            new StoreTenderTypeCurrencyImportRepository().Save(new List<DordaVia.Contracts.Data.POS.StoreTenderTypeCurrency>
            {
                new DordaVia.Contracts.Data.POS.StoreTenderTypeCurrency { Si = StoreId, Tti = "7", CC = "USD", Des = "Dollars" }
            });
        }

        /// <summary>
        /// Seeds item 40020 with its units, variants, barcode and two price rows. Every test that
        /// calls this calls ImportStore first.
        /// </summary>
        private static void ImportItems()
        {
            new UnitOfMeasureImportRepository().Save(new List<DordaVia.Contracts.Data.POS.UnitOfMeasure>
            {
                new DordaVia.Contracts.Data.POS.UnitOfMeasure { Id = "PCS", Des = "Piece", SD = "pcs" },
                new DordaVia.Contracts.Data.POS.UnitOfMeasure { Id = "BOX", Des = "Box of 6", SD = "box" }
            });
            // Det holds markup that the item test expects to be gone on read. Uom PCS is the unit
            // a lookup by id returns.
            new ItemImportRepository().Save(new List<DordaVia.Contracts.Data.POS.Item>
            {
                new DordaVia.Contracts.Data.POS.Item { Id = "40020", Des = "Coffee", Det = "<b>Roasted</b> beans", PId = "", Uom = "PCS", TIG = "VAT25", UP = 12.50M, DB = DateTime.MaxValue, DtA = new DateTime(2026, 1, 1) }
            });
            new ItemUOMImportRepository().Save(new List<ItemUOM>
            {
                new ItemUOM { It = "40020", Cd = "PCS", Qty = 1 },
                new ItemUOM { It = "40020", Cd = "BOX", Qty = 6 }
            });
            new ItemVariantRegistrationImportRepository().Save(new List<ItemVariantRegistration>
            {
                new ItemVariantRegistration { ItId = "40020", VId = "LIGHT", VD1 = "Light", VD2 = "", VD3 = "", VD4 = "", VD5 = "", VD6 = "" },
                new ItemVariantRegistration { ItId = "40020", VId = "DARK", VD1 = "Dark", VD2 = "", VD3 = "", VD4 = "", VD5 = "", VD6 = "" }
            });
            // The only barcode. Reading it gives item 40020 already set to BOX and DARK, and that
            // is how the sale's second line gets its unit and variant.
            new BarcodeImportRepository().Save(new List<DordaVia.Contracts.Data.POS.Barcode>
            {
                new DordaVia.Contracts.Data.POS.Barcode { Id = "5701234567899", It = "40020", Var = "DARK", Uom = "BOX", Des = "Coffee dark, box" }
            });
            // Both rows leave Vid empty, yet GetItemPrice returns them for DARK and LIGHT alike.
            // There is no PCS row, so a PCS lookup ends on the row with empty UOMId at 12.50,
            // while BOX gets 70.00.
            new PriceImportRepository().Save(new List<Price>
            {
                new Price { SI = StoreId, It = "40020", Vid = "", UOMId = "", CDG = "", LSC = "", CC = "EUR", UP = 12.50M },
                new Price { SI = StoreId, It = "40020", Vid = "", UOMId = "BOX", CDG = "", LSC = "", CC = "EUR", UP = 70.00M }
            });
        }

        /// <summary>
        /// Reads T01 from the seeded rows and sets staff 101 as its user, so a transaction created
        /// on it carries a store, the store's currency and a staff id. ImportStore must have run
        /// first; an id with no row gives UnknownTerminal, as the T99 check shows.
        /// </summary>
        private static Terminal LoggedInTerminal()
        {
            Terminal terminal = new TerminalRepository().GetTerminal("T01");
            terminal.User = new User("101");
            return terminal;
        }

        #region Master data

        [Fact]
        public void ItemsComeWithBarcodeUnitsVariantsAndPrices()
        {
            ImportStore();
            ImportItems();
            var items = new ItemRepository();

            // The same item is read two ways. By barcode it takes the barcode's BOX unit and DARK
            // variant; by id it takes the item's own PCS unit.
            RetailItem byBarcode = items.GetRetailItemByBarcode("5701234567899");
            RetailItem byId = items.GetRetailItemById("40020");

            Assert.Equal("40020", byBarcode.Id);
            Assert.Equal("5701234567899", byBarcode.Barcode.Id);
            Assert.Equal("BOX", byBarcode.UnitOfMeasure.Id);
            Assert.Equal("Box of 6", byBarcode.UnitOfMeasure.Description);
            Assert.Equal("DARK", byBarcode.SelectedVariant.Id);
            // The ids are sorted first, so the check does not depend on the order the repository
            // returns variants in.
            Assert.Equal(new[] { "DARK", "LIGHT" }, byBarcode.Variants.Select(v => v.Id).OrderBy(id => id));
            Assert.Equal("Roasted beans", byId.Detail);
            Assert.Equal("PCS", byId.UnitOfMeasure.Id);
            Assert.Equal(6, byId.ItemUnitOfMeasures.Single(u => u.Id == "BOX").QtyPerUnitOfMeasure);
            // An unknown barcode gives the UnknownItem special case rather than null, so callers
            // check its type.
            Assert.IsType<UnknownItem>(items.GetRetailItemByBarcode("4000000000000"));

            var prices = new TransactionRepository();
            // Prices are read through TransactionRepository, not ItemRepository: DARK in BOX gives
            // 70.00, and LIGHT in PCS gives 12.50.
            Assert.Equal(70.00M, prices.GetItemPrice(StoreId, "40020", "DARK", "BOX", "", ""));
            Assert.Equal(12.50M, prices.GetItemPrice(StoreId, "40020", "LIGHT", "PCS", "", ""));
        }

        [Fact]
        public void BarcodeMaskGivesTheItemAndTheQuantityItsPriceBuys()
        {
            ImportStore();
            ImportItems();
            new BarcodeMaskImportRepository().Save(new List<Mask>
            {
                new Mask { Id = 1, Mask = "22IIIIIPPPPPC", Description = "Price in barcode", MaskType = 2, Prefix = "22", NumberSeries = "" }
            });
            // Segment 1 takes 5 characters as the item id; segment 2 takes 5 as the price, with 2
            // decimals. Traced on 2240020025001: after prefix 22 comes item 40020, then 02500,
            // which reads as 25.00, and the last digit is left over.
            new BarcodeMaskSegmentImportRepository().Save(new List<MaskSegment>
            {
                new MaskSegment { Id = 1, MaskId = 1, Number = 1, Length = 5, SegmentType = 1, Char = "I" },
                new MaskSegment { Id = 2, MaskId = 1, Number = 2, Length = 5, SegmentType = 2, Decimals = 2, Char = "P" }
            });

            // ItemService is handed the mask repository and TransactionRepository along with the
            // store. The result holds the item, the price read from the barcode, and the quantity
            // that price buys at the PCS price: 25.00 / 12.50 = 2.
            var result = new ItemService(new ItemRepository()).GetRetailItemByBarcode(new BarcodeMaskRepository(), new TransactionRepository(), StoreId, "2240020025001");

            Assert.Equal("22IIIIIPPPPPC", new BarcodeMaskRepository().GetAll().Single().Mask);
            Assert.Equal("40020", result.RetailItem.Id);
            Assert.Equal(25.00M, result.Price);
            Assert.Equal(2M, result.Qty);
        }

        [Fact]
        public void StaffLogsInWithTheHashOfTheirPassword()
        {
            // Pw holds the output of Encryption.Encrypt rather than the plain text. Only this
            // staff row is read, so no ImportStore runs.
            new StaffImportRepository().Save(new List<Staff>
            {
                new Staff { Id = "101", Na = "Ann", Si = StoreId, Pw = Encryption.Encrypt("1234"), Fn = "Ann", Ln = "Lee", BD = DateTime.MinValue, NoR = "Ann" }
            });
            var users = new UserService(new UserRepository());

            // .Result waits on the async read on the test thread. The sync GetUser serves the
            // unknown id below.
            User user = users.GetUserAsync("101").Result;

            Assert.Equal("Ann", user.NameOnPOS);
            Assert.Equal(StoreId, user.StoreId);
            // The stored Password is checked against plain text: the right one passes and a
            // different one fails.
            Assert.True(Encryption.CheckPasswordValidity("1234", user.Password));
            Assert.False(Encryption.CheckPasswordValidity("4321", user.Password));
            Assert.IsType<UnknownUser>(users.GetUser("999"));
        }

        [Fact]
        public void TerminalComesWithItsStoreAndTheStoreCurrency()
        {
            ImportStore();
            var terminals = new TerminalRepository();

            // The terminal comes back with its store joined in, and the store with its currency
            // and address, all from the ImportStore rows.
            Terminal terminal = terminals.GetTerminal("T01");

            Assert.Equal("Till 1", terminal.Description);
            Assert.Equal("Harbour Street", terminal.Store.Name);
            Assert.Equal("DOM", terminal.Store.TaxGroupId);
            Assert.Equal("€", terminal.Store.Currency.CurrencySymbol);
            Assert.Equal("Port", terminal.Store.Address.City);
            Assert.IsType<UnknownTerminal>(terminals.GetTerminal("T99"));
        }

        [Fact]
        public void TenderTypesAreTheStoresByIdFunctionAndCurrency()
        {
            ImportStore();
            var tenderTypes = new TenderTypeRepository();

            TenderType card = tenderTypes.GetTenderType(TenderTypeFunction.Card, StoreId);
            // The overload with true returns tender 7, the cash tender tied to USD, rather than
            // tender 1.
            TenderType dollars = tenderTypes.GetTenderType(TenderTypeFunction.Cash, true, StoreId);

            Assert.Equal("3", card.Id);
            Assert.Equal("Card", card.Name);
            Assert.False(card.AllowOverTendering);
            Assert.Equal("Cash", card.ChangeTenderType.Name);
            Assert.Equal("7", dollars.Id);
            Assert.Equal("7", tenderTypes.GetTenderTypeIdByCurrencyCode("USD", StoreId));
            Assert.Equal(TenderTypeFunction.Cash, tenderTypes.GetTenderById("1", StoreId).Function);
        }

        [Fact]
        public void CurrenciesComeWithRoundingAndExchangeRate()
        {
            ImportStore();
            var currencies = new CurrencyRepository();

            // The leading space in " EUR" survives the round trip.
            var euro = currencies.GetCurrency("EUR");

            Assert.Equal("Euro", euro.Description);
            Assert.Equal(0.05M, euro.RoundOffAmount);
            Assert.Equal(" EUR", euro.CurrencySuffix);
            Assert.Equal(1.08M, currencies.GetCurrencyExchRate("USD").CurrencyFactor);
            Assert.Equal("USD", currencies.GetStoreTenderTypeCurrencies().Single().Id);
            Assert.IsType<UnknownCurrency>(currencies.GetCurrency("XXX"));
        }

        #endregion

        #region Transactions

        /// <summary>
        /// Two coffees at 12.50 less 10%, a box of dark coffee at 70.00 and a deposit of 5.00: 97.50 in all.
        /// </summary>
        private static RetailTransaction Sale(TransactionService service)
        {
            // Items and the terminal are read from the database, so both ImportStore and
            // ImportItems must have run.
            var items = new ItemRepository();
            RetailTransaction transaction = service.CreateRetailTransaction(LoggedInTerminal());
            service.AddItemToRetailTransaction(transaction, items.GetRetailItemById("40020"), 2);
            // The barcode read brings BOX and DARK, so the second sale line is one box at 70.00.
            service.AddItemToRetailTransaction(transaction, items.GetRetailItemByBarcode("5701234567899"), 1);
            // Sale line numbers start at 1, so this discounts the PCS line, as the load test's
            // check on SaleLines[0] shows: 25.00 less 10% is 22.50.
            transaction.SetLineDiscountPercentage(1, 10);
            // TL1 is the tender-line reference that the save and queue tests read back on this
            // line.
            transaction.AddIncomeExpenseLine("DEPOSIT", 5, "TL1");
            return transaction;
        }

        [Fact]
        public void UnconcludedTransactionIsSavedLoadedBackAndDeleted()
        {
            ImportStore();
            ImportItems();
            var service = new TransactionService(new TransactionRepository());
            RetailTransaction sale = Sale(service);
            // A contact with one selected published offer, so the load can prove that both the
            // contact and the offer come back.
            sale.AddLoyaltyContact(new LoyaltyContact("M1") { CardId = "CARD1", PublishedOffers = new List<PublishedOffer> { new PublishedOffer("OFFER1") { Selected = true } } }, true);

            service.SaveLocalRetailTransaction(sale);
            // Loading gets a fresh repository and a new empty transaction on the same terminal,
            // and returns the saved sale rebuilt with its lines in order, their units, the
            // discount and the total.
            RetailTransaction loaded = service.LoadUnconcludedRetailTransaction(new TransactionRepository(), service.CreateRetailTransaction(LoggedInTerminal()));

            Assert.Equal(sale.Id, loaded.Id);
            Assert.Equal(new[] { "PCS", "BOX" }, loaded.SaleLines.Select(l => l.Item.UnitOfMeasure.Id));
            Assert.Equal("DARK", ((RetailItem)loaded.SaleLines[1].Item).SelectedVariant.Id);
            Assert.Equal(2, loaded.SaleLines[0].Quantity);
            Assert.Equal(10, loaded.SaleLines[0].LineDiscount.Percentage);
            Assert.Equal(sale.NetAmountWithTax.Value, loaded.NetAmountWithTax.Value);
            Assert.Equal("TL1", loaded.IncomeExpenseLines.Single().TenderLineReference);
            Assert.Equal("OFFER1", loaded.LoyaltyContact.PublishedOffers.Single().Id);

            service.DeleteLocalRetailTransaction(loaded);
            // After the delete nothing is unconcluded, and the call returns null rather than the
            // empty transaction passed in.
            Assert.Null(service.LoadUnconcludedRetailTransaction(new TransactionRepository(), service.CreateRetailTransaction(LoggedInTerminal())));
        }

        [Fact]
        public void OffLineTransactionIsQueuedAgainPostedAndDeleted()
        {
            ImportStore();
            ImportItems();
            var repository = new TransactionRepository();
            var service = new TransactionService(repository);
            RetailTransaction sale = Sale(service);
            sale.BeginDateTime = new DateTime(2026, 3, 25, 10, 30, 0);
            // Cash of exactly 97.50 on tender 1. Its UTC time gives the check below a fixed
            // instant.
            sale.AddTenderLine(new CashPayment
            {
                Amount = new Money(97.50M, sale.Terminal.Store.Currency),
                TenderType = new TenderTypeRepository().GetTenderById("1", StoreId),
                StoreId = StoreId,
                TerminalId = "T01",
                StaffId = "101",
                DateTime = new DateTime(2026, 3, 25, 10, 31, 0, DateTimeKind.Utc)
            });
            var culture = CultureInfo.CurrentCulture;
            // da-DK writes decimals with a comma and dates in its own format. Running the queue
            // calls under it checks that 97.50 and the times survive being stored and read back.
            CultureInfo.CurrentCulture = new CultureInfo("da-DK");
            try
            {
                // Post, delete, then post again. The count of 1 below shows the delete removed the
                // first copy and the second post added exactly one.
                repository.PostOffLineTransaction(new OffLineTransaction(sale));
                repository.DeleteOffLineTransaction(sale.Id, true);
                repository.PostOffLineTransaction(new OffLineTransaction(sale));
                // Sets Posted and replaces the queued sale's id with BO-1 and its
                // TransactionNumber with 77, so later calls name it BO-1.
                repository.MarkOffLineTransactionAsPosted(sale.Id, "BO-1", "77");

                Assert.Equal(1, repository.GetOffLineTransactonCount());
                OffLineTransaction queued = repository.GetFirstOffLineTransaction(true);
                Assert.True(queued.Posted);
                Assert.Equal("BO-1", queued.RetailTransaction.Id);
                Assert.Equal("77", queued.RetailTransaction.TransactionNumber);
                Assert.Equal(sale.BeginDateTime, queued.RetailTransaction.BeginDateTime);
                Assert.Equal(new[] { "40020", "40020" }, queued.RetailTransaction.SaleLines.Select(l => l.Item.Id));
                Assert.Equal("TL1", queued.RetailTransaction.IncomeExpenseLines.Single().TenderLineReference);
                Payment payment = queued.RetailTransaction.TenderLines.Single().Payment;
                Assert.Equal(97.50M, payment.Amount.Value);
                // Comparing after ToUniversalTime makes the check hold whether the time comes back
                // as UTC or as local time.
                Assert.Equal(new DateTime(2026, 3, 25, 10, 31, 0), payment.DateTime.ToUniversalTime());

                repository.DeleteOffLineTransaction("BO-1", true);
                Assert.Equal(0, repository.GetOffLineTransactonCount());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ChangeBackPaidAtLocalTimeIsReadBackAtThatTime()
        {
            ImportStore();
            ImportItems();
            var repository = new TransactionRepository();
            RetailTransaction sale = Sale(new TransactionService(repository));
            string zone = Environment.GetEnvironmentVariable("TZ");
            // On Unix, .NET reads TZ for TimeZoneInfo.Local, and ClearCachedData makes it read TZ
            // again. The finally block restores TZ and clears the cache a second time.
            Environment.SetEnvironmentVariable("TZ", "Europe/Copenhagen");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 100.00 cash against the 97.50 sale leaves 2.50 to give back. The time is now, so
                // local time and UTC differ under the pinned zone.
                sale.AddTenderLine(new CashPayment
                {
                    Amount = new Money(100M, sale.Terminal.Store.Currency),
                    TenderType = new TenderTypeRepository().GetTenderById("1", StoreId),
                    StoreId = StoreId,
                    TerminalId = "T01",
                    StaffId = "101",
                    DateTime = DateTime.UtcNow
                });
                sale.AddTenderLine(sale.GetChangeBackPayment());
                var changeBack = sale.TenderLines.Last();

                // The change line is stored twice: inside the queued sale and on its own in tender
                // history.
                repository.PostOffLineTransaction(new OffLineTransaction(sale));
                repository.SaveTenderLineToTenderHistory(sale.Id, changeBack);

                DateTime paidAt = changeBack.Payment.DateTime;
                DateTime kept = repository.GetFirstOffLineTransaction(true).RetailTransaction.TenderLines.Last().Payment.DateTime;
                DateTime inHistory = repository.GetTenderHistory().Single().TenderLine.Payment.DateTime;
                // Each copy must fall in the second before paidAt. Losing a fraction of a second
                // passes, but a shift by the zone offset would land hours away.
                Assert.InRange(kept, paidAt.AddSeconds(-1), paidAt);
                Assert.InRange(inHistory, paidAt.AddSeconds(-1), paidAt);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        #endregion

        #region Settings

        [Fact]
        public void FreshTrialRunsThirtyDays()
        {
            // No trial key is saved beforehand, yet a start time parsed from ticks is expected in
            // the last minute, so the repository records the start on its own.
            var settings = new SystemSettingsRepository();

            Assert.True(settings.IsValidTrialLicense());
            Assert.Equal(29, settings.TrialLicenseDaysLeft()); // whole days left, the first one under way
            Assert.InRange(new DateTime(long.Parse(settings.GetSystemSettingValueById(SystemSettingsRepository.TrialLicenseKey))), DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void TrialStartedTwentyNineDaysAgoHasItsLastDayLeft()
        {
            var settings = new SystemSettingsRepository();
            settings.Save(SystemSettingsRepository.TrialLicenseKey, DateTime.Now.AddDays(-29).AddHours(-1).Ticks.ToString());

            // The checks below expect this saved start to still be read after a second
            // DB.CreateTables call.
            DB.CreateTables(StoreId);

            Assert.True(settings.IsValidTrialLicense());
            // Twenty-nine days and an hour in, the last day is under way: the trial is still valid
            // but has no whole days left.
            Assert.Equal(0, settings.TrialLicenseDaysLeft());
        }

        [Fact]
        public void TrialStartedThirtyOneDaysAgoHasExpired()
        {
            var settings = new SystemSettingsRepository();
            settings.Save(SystemSettingsRepository.TrialLicenseKey, DateTime.Now.AddDays(-31).Ticks.ToString());

            // At 31 days the trial is invalid, and the days left stay at 0 rather than going
            // negative.
            Assert.False(settings.IsValidTrialLicense());
            Assert.Equal(0, settings.TrialLicenseDaysLeft());
        }

        [Fact]
        public void ReplicationStatusKeepsTheLastKeyOfEachTable()
        {
            var status = new ReplicationStatusRepository();

            status.Save("ITEM", true, "500", 500, 1200, "", false);
            status.Save("BARCODE", true, "80", 80, 80, "", true);
            // The second ITEM save replaces the first, so GetLastKey gives "1000". A table never
            // saved, such as PRICE, gives an empty string.
            status.Save("ITEM", true, "1000", 500, 1200, "", false);

            Assert.Equal("1000", status.GetLastKey("ITEM"));
            Assert.Equal("80", status.GetLastKey("BARCODE"));
            Assert.Equal("", status.GetLastKey("PRICE"));
            // Only ITEM, saved with a last argument of false, is reported, shown as its fourth and
            // fifth arguments, 500/1200. BARCODE, saved with true, is not.
            Assert.Equal("ITEM: 500/1200", status.GetLastUpdatingTableStatus());
        }

        #endregion
    }
}
