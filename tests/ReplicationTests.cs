/*
 * Runs the app's replication entry point, Main, over the seeded back-office data and then checks
 * the local SQLite tables. Delta tests first run a full replication, change the seed through
 * BackOfficeStore.Change, then run again with the third argument false and check that only the
 * changed rows arrive. AssertTablesMatchSeed compares each table listed in Tables with the seed
 * rows not flagged Del. Scalar runs each COUNT and REPLICATIONSTATUS query on a connection of its
 * own. The hospitality test calls ReplicateAllHosp instead and reads the result back through
 * HospitalityRepository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DordaVia.Contracts.Data;
using DordaViaServicePCL.BackOffice;
using Infrastructure.Replication;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Replication from the back office stand-in (seeded afresh for each test) into the app's SQLite database.
    /// </summary>
    public class ReplicationTests : TestHome
    {
        /// <summary>
        /// Store and terminal ids passed to every replication call here; the hospitality reads and
        /// the staff default lookup use the same store id.
        /// </summary>
        private const string StoreId = "S0001";
        private const string TerminalId = "P0001";

        /// <summary>
        /// Each table Main.ReplicateAll fills, with the back-office rows it is filled from.
        /// </summary>
        private static readonly Dictionary<string, Func<BackOfficeData, IEnumerable<ReplRow>>> Tables = new Dictionary<string, Func<BackOfficeData, IEnumerable<ReplRow>>>
        {
            { "CURRENCY", d => d.Currencies },
            { "CURRENCYEXCHRATE", d => d.CurrencyExchRates },
            { "STORETENDERTYPECURRENCY", d => d.StoreTenderTypeCurrencies },
            { "DISCOUNTS", d => d.Discounts },
            { "ITEMCATEGORY", d => d.ItemCategories },
            { "PRODUCTGROUP", d => d.ProductGroups },
            { "STAFF", d => d.Staff },
            { "STORE", d => d.Stores },
            { "STORETENDERTYPE", d => d.StoreTenderTypes },
            { "TAXSETUP", d => d.TaxSetups },
            { "TENDERTYPE", d => d.TenderTypes },
            { "UNITOFMEASURE", d => d.UnitOfMeasures },
            { "PLU", d => d.Plus },
            { "EXTENDEDVARIANTVALUES", d => d.ExtendedVariantValues },
            { "ITEMVARIANTREGISTRATION", d => d.ItemVariantRegistrations },
            { "BARCODE", d => d.Barcodes },
            { "BARCODEMASKTABLE", d => d.BarcodeMasks },
            { "BARCODEMASKSEGMENTTABLE", d => d.BarcodeMaskSegments },
            { "ITEM", d => d.Items },
            { "ITEMUNITOFMEASURE", d => d.ItemUOMs },
            { "PRICE", d => d.Prices },
            { "TERMINAL", d => d.Terminals },
        };

        /// <summary>
        /// Opens a new Connection for each query and disposes it together with the command, so no
        /// connection stays open between one check and the next. Convert.ToInt64 accepts whatever
        /// numeric object ExecuteScalar returns, so callers always get a long.
        /// </summary>
        private static long Scalar(string sql)
        {
            using (var connection = new Connection())
            using (var command = connection.CreateCommand(sql))
            {
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        private static void AssertTablesMatchSeed()
        {
            foreach (var table in Tables)
            {
                // Both sides are (table, count) pairs so that a failing assertion names the table.
                // Seed rows flagged Del are left out of the expected count because they must not
                // be present locally.
                Assert.Equal((table.Key, BackOfficeStore.Read(d => table.Value(d).Count(r => !r.Del))), (table.Key, (int)Scalar("SELECT COUNT(*) FROM " + table.Key)));
            }
            // The settings table keeps the trial licence key beside the replicated settings.
            Assert.Equal(BackOfficeStore.Read(d => d.SystemSettings.Count) + 1, Scalar("SELECT COUNT(*) FROM SYSTEMSETTINGS"));
        }

        [Fact]
        public void FullReplicationFillsEveryTableFromTheBackOffice()
        {
            // The third argument is true for this full run and false in the delta tests; the
            // fourth is 0 here and 2 in the small-batch test.
            new Main("").ReplicateAll(StoreId, TerminalId, true, 0);

            AssertTablesMatchSeed();
            // Barcode 5701234000017 must resolve through the replicated BARCODE and ITEM rows to
            // item 10010.
            var item = new ItemRepository().GetRetailItemByBarcode("5701234000017");
            Assert.Equal("10010", item.Id);
            Assert.Equal("Coffee beans 1 kg", item.Description);
        }

        [Fact]
        public void SmallBatchesPageThroughEveryTable()
        {
            // A batch size of 2 makes every table with more than two rows come over in several
            // pages, and the totals must still match the seed.
            new Main("").ReplicateAll(StoreId, TerminalId, true, 2);

            AssertTablesMatchSeed();
            // After paging in batches of two, the Barcode row in REPLICATIONSTATUS with state 'P'
            // must record 10.
            Assert.Equal(10, Scalar("SELECT RECORDCOUNT FROM REPLICATIONSTATUS WHERE TABLENAME = 'Barcode' AND STATE = 'P'"));
        }

        [Fact]
        public void DeltaReplicationCopiesOnlyWhatChanged()
        {
            // The same Main instance runs both passes, so the second, delta pass follows the full
            // one.
            var main = new Main("");
            main.ReplicateAll(StoreId, TerminalId, true, 0);
            BackOfficeStore.Change(d =>
            {
                d.Items.Single(i => i.Id == "10020").Des = "Green tea 200 g";
                d.Barcodes.Single(b => b.Id == "5701234000093").Del = true;
            });

            // False asks for changes only; the item description edit and the barcode deletion are
            // the only changes made to the seed.
            main.ReplicateAll(StoreId, TerminalId, false, 0);

            var items = new ItemRepository();
            Assert.Equal("Green tea 200 g", items.GetRetailItemById("10020").Description);
            // A barcode deleted in the back office now resolves to UnknownItem rather than to its
            // old item.
            Assert.IsType<UnknownItem>(items.GetRetailItemByBarcode("5701234000093"));
            // Exactly one changed row each for Item and Barcode, and none for Price, shows that
            // unchanged rows were not copied again.
            Assert.Equal(1, Scalar("SELECT RECORDCOUNT FROM REPLICATIONSTATUS WHERE TABLENAME = 'Item'"));
            Assert.Equal(1, Scalar("SELECT RECORDCOUNT FROM REPLICATIONSTATUS WHERE TABLENAME = 'Barcode'"));
            Assert.Equal(0, Scalar("SELECT RECORDCOUNT FROM REPLICATIONSTATUS WHERE TABLENAME = 'Price'"));
        }

        [Fact]
        public void DeltaReplicationDeletesOnlyTheExchangeRateOfTheDeletedDate()
        {
            var main = new Main("");
            main.ReplicateAll(StoreId, TerminalId, true, 0);
            // Adds a newer GBP rate and then deletes the 2020 one; both rates share the currency
            // code and differ only in start date.
            BackOfficeStore.Change(d => d.CurrencyExchRates.Add(new DordaVia.Contracts.Data.POS.CurrencyExchRate { CC = "GBP", SD = new DateTime(2026, 1, 1), CF = 0.87 }));
            BackOfficeStore.Change(d => d.CurrencyExchRates.Single(r => r.CC == "GBP" && r.SD.Year == 2020).Del = true);

            main.ReplicateAll(StoreId, TerminalId, false, 0);

            // 0.87 must still be the current GBP rate, so the delete removed only the 2020 row and
            // left the 2026 row.
            Assert.Equal(0.87M, new CurrencyRepository().GetCurrencyExchRate("GBP").CurrencyFactor);
        }

        [Fact]
        public void HospitalitySetupIsReadBackAfterReplicateAllHosp()
        {
            // Replicates only the hospitality setup for the store, fully, with the same batch
            // argument as the full retail runs.
            new Main("").ReplicateAllHosp(StoreId, true, 0);

            var repository = new HospitalityRepository();
            // Ids are sorted before comparing, so the order in which the repository returns types
            // does not matter.
            Assert.Equal(new[] { "DINEIN", "TAKEAWAY" }, repository.GetHospTypes(StoreId, "").Select(t => t.Id).OrderBy(id => id));
            var dineIn = repository.GetHospTypeById("DINEIN", StoreId);
            Assert.Equal("Table actions", dineIn.StatusActionSetDescription);
            Assert.Equal("Table colours", dineIn.GuiStatusSetDescription);
            var seated = repository.GetHospMainStatus("ACTIONS", "2");
            Assert.Equal("Seated", seated.Description);
            Assert.Equal(new[] { "ORDER", "PRINTBILL" }, seated.Actions.Select(a => a.Id).OrderBy(id => id));
            Assert.Equal(0xF44336, repository.GetHospGuiStatus("COLOURS", "3").BackColor);
            Assert.Equal(3, repository.GetRestaurantMenuTypesByStoreId(StoreId).Count);
            Assert.Equal("Main courses", repository.GetRestaurantMenuTypeByIds(StoreId, "2").Description);
            Assert.Equal(3, repository.GetStandardTexts().Count);
            // Staff 101 must get DINEIN as the default hospitality type in this store.
            Assert.Equal("DINEIN", repository.GetDefaultHospTypeIdByStaffAndStore("101", StoreId));
        }
    }
}
