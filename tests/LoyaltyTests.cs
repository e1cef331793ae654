/*
 * Drives the app on an AndroidDevice through taps, typing, picks and scans to check loyalty
 * contact search, contact details, offers, past sales, contact creation, customer lookup on the
 * sale, the error log and hints. ContactSearch logs in and opens the contacts tab. Search sets a
 * search type and key, then submits. PostSaleToSarah writes a sale straight through the
 * transaction service and the web-service repository, so a contact has a past sale to show. Tests
 * read the rendered screen as text and assert on lines prefixed with view ids, and some end by
 * checking that the device recorded no crashes.
 */
using System;
using System.IO;
using System.Linq;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using AndroidHost;
using DordaViaServicePCL.BackOffice;
using Infrastructure.Data.WS.Contacts;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Presentation;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyContact;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using Xunit;
using SQLiteCustomerRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Customers.CustomerRepository;
using SQLiteItemRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items.ItemRepository;
using SQLiteTerminalRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals.TerminalRepository;
using SQLiteTransactionRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions.TransactionRepository;
using WSTransactionRepository = Infrastructure.Data.WS.Transactions.TransactionRepository;

namespace Tests
{
    /// <summary>
    /// Loyalty contacts, customers, the error log and hints (J13-J16), through the app on the device stand-in.
    /// </summary>
    public class LoyaltyTests : TestHome
    {
        /// <summary>
        /// The contacts tab of the scan-and-look-up screen.
        /// </summary>
        private static AndroidDevice ContactSearch()
        {
            // Login has to happen first. Tab indexes count from zero, so picking 1 selects the
            // second tab of the scan-and-look-up screen, where contacts are listed.
            var device = AppStart.LaunchAndLogIn();
            device.Tap("RetailHomeScreenScanLookup");
            device.Pick("retail_scan_lookup_fragment_tab_layout", 1);
            return device;
        }

        /// <summary>
        /// searchType is a position in the search-type picker. The tests pair 0 with a surname, 2
        /// with the start of an e-mail address and 3 with a run of digits.
        /// </summary>
        private static void Search(AndroidDevice device, int searchType, string key)
        {
            device.Pick("loyaltyContactSearchFragmentSearchType", searchType);
            device.Type("loyaltyContactSearchFragmentSearchKey", key);
            // The search runs on the key field's done action, so it is sent only after the whole
            // key has been typed.
            device.Done("loyaltyContactSearchFragmentSearchKey");
        }

        /// <summary>
        /// A coffee sale to card 1000001 posted to the back office, as the payment screen posts it.
        /// </summary>
        private static void PostSaleToSarah()
        {
            // Terminal P0001 is read from the device database, and user 101 is attached to it
            // before the transaction is created from it.
            var service = new TransactionService(new SQLiteTransactionRepository());
            var terminal = new SQLiteTerminalRepository().GetTerminal("P0001");
            terminal.User = new User("101");
            var transaction = service.CreateRetailTransaction(terminal);
            // Item 10010 is added with quantity 2. The J13 test later expects this line on the
            // past-sale detail as 2 units totalling 39.80.
            service.AddItemToRetailTransaction(transaction, new ItemService(new SQLiteItemRepository()).GetRetailItemById("10010", ""), 2);
            // Attaches the loyalty contact that the contact web repository returns for card id
            // 1000001.
            transaction.AddLoyaltyContact(new ContactRepository().GetLoyaltyContactByCardId("1000001"), true);
            var remote = new WSTransactionRepository();
            // The sale is priced remotely first, and the transaction returned by that calculation,
            // not the local object, is the one posted.
            var calculated = service.CalculateRetailTransactionRemotely(remote, transaction).Transaction;
            service.PostRetailTransactionRemotely(remote, new Infrastructure.Data.WS.TerminalRepository(), calculated);
        }

        [Fact]
        public void J13_ContactsAreFoundShownWithOffersAndPastSales_AddedToAndRemovedFromTheSale()
        {
            // Each search replaces the previous result list, so each assertion checks row 0 of the
            // latest search.
            using var device = ContactSearch();
            Search(device, 2, "tom.baker@");
            Assert.Contains("loyaltyContactSearchFragmentList[0]: Tom Baker | tom.baker@example.com", device.Screen());
            Search(device, 3, "5550200");
            Assert.Contains("loyaltyContactSearchFragmentList[0]: Sarah Miller", device.Screen());
            Search(device, 0, "miller");
            Assert.Contains("loyaltyContactSearchFragmentList[0]: Sarah Miller", device.Screen());

            // The sale is posted before the contact is opened, so the contact's past-sales tab has
            // a sale to list.
            PostSaleToSarah();
            device.Menu("menu_scan_barcode");
            // The scanned payload carries the card id, and scanning it from the menu opens that
            // contact's detail page directly.
            device.Scan("<mobiledevice><cardid>1000001</cardid></mobiledevice>");
            var details = device.Screen();
            Assert.Contains("loyaltyContactDetailFragmentSchemeDescription: Harbour Club Gold", details);
            Assert.Contains("loyaltyContactDetailFragmentItemPoints: 1,250 points", details);
            Assert.Contains("loyaltyContactDetailFragmentAddress1: 12 Elm Street", details);
            Assert.Contains("loyaltyContactDetailFragmentProfile: Newsletter", details);

            device.Pick("LoyaltyContactTabLayout", 1);
            Assert.Contains("LoyaltyContactOfferList[3]: Tea offer", device.Screen());
            // Row 1 is picked and taken, and the row then shows [x] as its taken mark.
            device.Pick("LoyaltyContactOfferList", 1);
            device.Button("Take");
            Assert.Contains("LoyaltyContactOfferList[1]: 10% off coffee beans | One purchase of coffee beans at 10% off | [x]", device.Screen());

            device.Pick("LoyaltyContactTabLayout", 2);
            Assert.Contains("loyaltyContactTransactionFragmentList[0]: Harbour Street Store", device.Screen());
            device.Pick("loyaltyContactTransactionFragmentList", 0);
            var sale = device.Screen();
            Assert.Contains("LoyaltyContactTransactionDetailList[0]: Coffee beans 1 kg | 2 | 39.80", sale);
            // Carriage returns are stripped, so the two-line subtotal and tax block compares the
            // same whatever newlines the screen text uses. 31.84 + 7.96 = 39.80, which is the
            // total asserted next.
            Assert.Contains("Subtotal\nTax | 31.84 €\n7.96 €", sale.Replace("\r", ""));
            Assert.Contains("Total | 39.80", sale);

            device.Back();
            device.Pick("LoyaltyContactTabLayout", 0);
            // Adding the contact returns to the sale. The sale's first row shows the contact's
            // points and one coupon, the offer taken above.
            device.Tap("LoyaltyContactAddToTransactionButton");
            Assert.Contains("RetailPosList[0]: Sarah Miller - 1,250 points | 1 coupons", device.Screen());
            device.Button("OK");

            // The same contact is opened again and added a second time. The sale then has no rows,
            // so a repeated add takes the contact off the sale.
            device.Menu("MenuViewContact");
            Search(device, 0, "miller");
            device.Pick("loyaltyContactSearchFragmentList", 0);
            device.Tap("LoyaltyContactAddToTransactionButton");
            device.Back();
            Assert.Contains("RetailPosList: (no items)", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void J13_OffersAndPastSalesPagesRecreatedByTheSystemShowTheContactsOnesAgain()
        {
            using var device = ContactSearch();
            PostSaleToSarah();
            Search(device, 0, "miller");
            device.Pick("loyaltyContactSearchFragmentList", 0);
            // Reaches the contact page's child fragment manager so that the tab page shown can be
            // found. That page is expected to be the only child fragment, which Single enforces.
            var pages = ((FragmentActivity)device.TopActivity).SupportFragmentManager.Fragments.OfType<LoyaltyContactFragment>().Single().ChildFragmentManager;

            device.Pick("LoyaltyContactTabLayout", 1);
            // Recreates the visible page inside the view pager. The next assertion checks that the
            // rebuilt page loads the contact's offers again.
            Recreation.Recreate(device, pages.Fragments.Single(), Resource.Id.LoyaltyContactViewPager);
            Assert.Contains("LoyaltyContactOfferList[3]: Tea offer", device.Screen());
            device.Pick("LoyaltyContactTabLayout", 2);
            Recreation.Recreate(device, pages.Fragments.Single(), Resource.Id.LoyaltyContactViewPager);
            Assert.Contains("loyaltyContactTransactionFragmentList[0]: Harbour Street Store", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void J13_AFailedOffersRequestReachesTheCallersErrorCallback_ARowWithoutPositionIgnoresTaps()
        {
            using var device = AppStart.LaunchAndLogIn();
            File.WriteAllText(BackOfficeStore.DataFile, "");    // the back office cannot answer
            var failed = false;
            // The request is started on the UI thread. Its success callback does nothing and its
            // error callback sets the flag.
            device.TopActivity.RunOnUiThread(() => new OfferAndCouponModel(device.TopActivity).GetOfferAndCoupon("1000001", offers => { }, () => failed = true));
            // The flag is read only after the device wait, because the request was queued to the
            // UI thread.
            device.Wait(TimeSpan.Zero);
            Assert.True(failed);

            // A row the list has not (or no longer) placed, as while it is refreshed.
            var row = (LoyaltyContactOfferAndCouponAdapter.LoyaltyContactOfferAndCouponViewHolder)new LoyaltyContactOfferAndCouponAdapter(offer => { })
                .OnCreateViewHolder(new RecyclerView(device.TopActivity), 1);
            // Tapping and checking a row that was created but never bound must not throw. The test
            // passes if neither line raises.
            row.OnClick(row.ItemView);
            row.Use.Checked = true;
        }

        [Fact]
        public void J13_NewContactWithoutAnEmailIsRefused_AGoodOneIsCreatedAndShown()
        {
            using var device = ContactSearch();
            // The form is filled without an e-mail address, so the create tap shows a dialog
            // instead of a contact.
            device.Menu("menu_add");
            device.Type("Username", "anna");
            device.Type("Password", "pw1");
            device.Type("ConfirmPassword", "pw1");
            device.Type("FirstName", "Anna");
            device.Tap("CreateButton");
            Assert.Contains("dialog: Enter an e-mail address.", device.Screen());

            device.Button("OK");
            device.Type("Email", "anna@example.com");
            // After the dialog is closed, the e-mail is added, and the done action on the
            // first-name field submits the form without tapping Create again.
            device.Done("FirstName");
            var created = device.Screen();
            Assert.Contains("loyaltyContactDetailFragmentName: Anna", created);
            Assert.Contains("loyaltyContactDetailFragmentEmail: anna@example.com", created);
        }

        [Fact]
        public void J14_ACustomerIsFoundAddedToTheSaleAndCleared()
        {
            using var device = AppStart.LaunchAndLogIn();
            // The OK closes the first-time hint on the sale screen that the J16 test checks.
            device.Tap("RetailHomeScreenSale");
            device.Button("OK");
            device.Menu("MenuViewContact");
            // Tab 1 of the loyalty-or-customer screen holds the customer search.
            device.Pick("LoyaltyOrCustomerScreenTabLayout", 1);
            device.Type("CustomerSearchView", "acme");
            device.Done("CustomerSearchView");
            device.Pick("CustomerSearchList", 0);
            Assert.Contains("RetailPosList[0]: Acme Catering Ltd", device.Screen());

            // Clearing happens on the same customer tab. Afterwards the sale list has no rows.
            device.Menu("MenuViewContact");
            device.Pick("LoyaltyOrCustomerScreenTabLayout", 1);
            device.Tap("CustomerClearFromTransaction");
            Assert.Contains("RetailPosList: (no items)", device.Screen());
        }

        [Fact]
        public void J14_CustomersOnTheDeviceAreFoundByNamesWithExtraSpaces()
        {
            // Builds store S0001's tables and imports the back office customers straight into
            // SQLite, without going through the app.
            DB.CreateTables("S0001");
            new CustomerImportRepository().Save(BackOfficeStore.Read(d => d.Customers));
            var customers = new SQLiteCustomerRepository();

            // A trailing space and a doubled inner space both still match the single expected
            // customer name.
            Assert.Equal(new[] { "Jane Doe" }, customers.CustomerSearch("Jane ").Select(c => c.Name));
            Assert.Equal(new[] { "Jane Doe" }, customers.CustomerSearch("Jane  Doe").Select(c => c.Name));
        }

        [Fact]
        public void J15_AnErrorTheAppHandledIsListedOnTheErrorLog()
        {
            using var device = ContactSearch();
            device.Menu("menu_add");
            // The e-mail address typed belongs to an existing contact, so creation fails and shows
            // only a generic dialog.
            device.Type("Username", "sarah2");
            device.Type("Email", "sarah.miller@example.com");
            device.Type("Password", "pw1");
            device.Type("ConfirmPassword", "pw1");
            device.Type("FirstName", "Sarah");
            device.Tap("CreateButton");
            Assert.Contains("dialog: An error occurred.", device.Screen());
            device.Button("OK");

            // Three backs leave the contact screens for the screen whose menu holds the error log.
            device.Back();
            device.Back();
            device.Back();
            device.Menu("login_errorlog");
            device.Pick("ErrorLogList", 0);
            // The first entry in the error log holds the specific reason behind the generic
            // dialog.
            Assert.Contains("User name or e-mail is already in use", device.Screen());
        }

        [Fact]
        public void J16_ThePayHintShowsTheFirstTimeOnly_AgainOnceResetAndNotOnceCleared()
        {
            using var device = AppStart.LaunchAndLogIn();
            device.Tap("RetailHomeScreenSale");
            // The first visit to the sale screen shows the pay hint.
            Assert.Contains("hint: Pay: Tap the total to pay.", device.Screen());
            device.Button("OK");

            device.Back();
            // Leaving the sale asks for confirmation, which is answered with OK.
            device.Button("OK");
            device.Tap("RetailHomeScreenSale");
            // On the second visit the hint has already been seen, so none shows.
            Assert.DoesNotContain("hint:", device.Screen());
            device.Back();
            device.Button("OK");

            // Resetting hints makes the pay hint show again on the next visit.
            device.Menu("MenuViewResetHints");
            device.Tap("RetailHomeScreenSale");
            Assert.Contains("hint: Pay: Tap the total to pay.", device.Screen());
            device.Button("OK");
            device.Back();
            device.Button("OK");

            device.Menu("MenuViewResetHints");
            // Clearing after a reset wins: no hint shows, even though the reset came first.
            device.Menu("MenuViewClearHints");
            device.Tap("RetailHomeScreenSale");
            Assert.DoesNotContain("hint:", device.Screen());
        }
    }
}
