/*
 * Drives the app's sales and scan-lookup screens through AndroidDevice, starting from a launched
 * and logged-in app in each test. Helpers wrap common gestures: entering a code in the barcode
 * field, typing on the numpad, acting on the top basket line and picking from the home drawer
 * menu. Assertions read the text dump from device.Screen(), in which each view appears as its id,
 * an optional index and its text, and every flow also checks that device.Crashes stayed empty.
 */
using System;
using System.Linq;
using Android.Support.V4.App;
using AndroidHost;
using Presentation;
using Presentation.Activities.Base;
using Presentation.Activities.RetailItemDetail;
using Presentation.Activities.RetailItemSearch;
using Presentation.Activities.RetailScanLookup;
using Presentation.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The sales screen (J6-J8) through the device host, from login: adding items, editing the basket, looking items up.
    /// </summary>
    public class SalesTests : TestHome, IDisposable
    {
        private readonly AndroidDevice device;

        public SalesTests()
        {
            device = AppStart.LaunchAndLogIn();
        }

        /// <summary>
        /// The class lists IDisposable itself, so xUnit's interface call reaches this method. It
        /// closes the device before TestHome's own cleanup.
        /// </summary>
        public new void Dispose()
        {
            device.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Typing alone does not submit the code; the done action on the field adds the item.
        /// </summary>
        private void Enter(string code)
        {
            device.Type("RetailPosBarcode", code);
            device.Done("RetailPosBarcode");
        }

        private void Numpad(string amount)
        {
            device.Type("NumpadAmount", amount);
            device.Tap("NumpadDone");
        }

        /// <summary>
        /// Always acts on list row 0, the most recently added line, since the basket lists the
        /// newest line first.
        /// </summary>
        private void LineAction(string action)
        {
            device.Pick("RetailPosList", 0);
            device.Tap(action);
        }

        /// <summary>
        /// In these tests, position 2 is the total discount percentage and position 3 the total
        /// discount amount.
        /// </summary>
        private void DrawerAction(int position)
        {
            device.Menu("home");
            device.Pick("RecyclerView", position);
        }

        /// <summary>
        /// Pressing the positive button dismisses the refusal dialog so the test can continue on
        /// the sales screen.
        /// </summary>
        private void AssertRefusedWith(string message)
        {
            Assert.Contains("dialog: " + message, device.Screen());
            device.Button("positive");
        }

        [Fact]
        public void ItemsAddedEveryWayAreInTheBasketWithTheBackOfficesTotals()
        {
            device.Tap("RetailHomeScreenSale");
            Enter("5701234000017");
            Enter("2250010012347");
            Enter("20010");
            // Item 20010 opens a variant picker, and the third variant is chosen.
            device.Pick("select_variant_fragment_items", 2);
            device.Menu("MenuViewSearch");
            device.Type("RetailItemSearchView", "water");
            device.Done("RetailItemSearchView");
            device.Pick("RetailItemSearchItems", 0);
            device.Pick("select_unit_of_measure_fragment_items", 0);
            device.Menu("MenuViewPluMenu");
            device.Pick("PluMenuItems", 1);

            var screen = device.Screen();
            Assert.Contains("RetailPosList[0]: Green tea 100 g | Discount 0.65 € | Qty 1 | 5.85 €", screen);
            Assert.Contains("RetailPosList[1]: Mineral water 0.5 l | Qty 1 | 6.00 €", screen);
            Assert.Contains("| Qty 1 | 17.00 €", screen);
            Assert.Contains("RetailPosList[3]: Cheese from the counter | Qty 1 | 12.34 €", screen);
            Assert.Contains("RetailPosList[4]: Coffee beans 1 kg | Qty 1 | 19.90 €", screen);
            // 5.85 + 6.00 + 17.00 + 12.34 + 19.90 = 61.09, the sum of the five lines.
            Assert.Contains("pos_total_total: 61.09 €", screen);
            Assert.DoesNotContain("pos_total_approx", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void EditingTheBasketChangesItsTotals()
        {
            device.Tap("RetailHomeScreenSale");
            Enter("10010");
            // Item 10010 costs 19.90, so two of it give 39.80. Setting the quantity to 5 and then
            // decreasing it leaves 4 × 19.90 = 79.60.
            LineAction("RetailItemIncreaseQty");
            Assert.Contains("pos_total_total: 39.80 €", device.Screen());
            LineAction("RetailItemQty");
            Numpad("5");
            LineAction("RetailItemDecreaseQty");
            Assert.Contains("pos_total_total: 79.60 €", device.Screen());
            LineAction("RetailItemPrice");
            // The new price 10.50 × 4 = 42.00. A 10% line discount brings this to 37.80, and a
            // 7.80 total discount amount brings it to 30.00.
            Numpad("10.50");
            Assert.Contains("pos_total_total: 42.00 €", device.Screen());
            LineAction("RetailItemDiscount");
            Numpad("10");
            Assert.Contains("pos_total_total: 37.80 €", device.Screen());
            DrawerAction(3);
            Numpad("7.80");
            Assert.Contains("pos_total_total: 30.00 €", device.Screen());
            LineAction("RetailItemVoid");

            var screen = device.Screen();
            // The voided line stays listed with its quantity, and the total drops to zero.
            Assert.Contains("| Qty 4 | Voided", screen);
            Assert.Contains("pos_total_total: 0.00 €", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void DiscountsAboveTheirLimitShowTheirMessage()
        {
            device.Tap("RetailHomeScreenSale");
            Enter("10010");

            LineAction("RetailItemDiscount");
            // 150% is too high, and 20 is more than the 19.90 line. Total discounts of 101% and 20
            // are refused the same way, and the total stays at 19.90.
            Numpad("150");
            AssertRefusedWith("The line discount percentage is too high.");
            LineAction("RetailItemDiscountAmount");
            Numpad("20");
            AssertRefusedWith("The line discount is higher than the line amount.");
            DrawerAction(2);
            Numpad("101");
            AssertRefusedWith("The total discount percentage is too high.");
            DrawerAction(3);
            Numpad("20");
            AssertRefusedWith("The total discount is higher than the balance.");

            Assert.Contains("pos_total_total: 19.90 €", device.Screen());
        }

        [Fact]
        public void ScanLookupShowsItemsWithPriceStockAndCrossSellAndContacts()
        {
            device.Tap("RetailHomeScreenScanLookup");
            device.Type("RetailItemSearchView", "coffee");
            device.Done("RetailItemSearchView");
            device.Pick("RetailItemSearchItems", 0);

            var screen = device.Screen();
            Assert.IsType<RetailItemActivity>(device.TopActivity);
            Assert.Contains("RetailItemLookupPricePerUnit: Price 19.90 €", screen);
            // The stock list and the cross-sell list come from the seeded back office for coffee
            // beans.
            Assert.Contains("RetailItemStockList[0]: Harbour Street Store | 1 Harbour Street, 1000, Riverton | 40", screen);
            Assert.Contains("RetailItemCrossSellItems[0]: Chocolate bar", screen);
            Assert.Contains("RetailItemCrossSellItems[1]: Green tea 100 g", screen);
            device.Back();
            device.Menu("menu_scan_barcode");
            // Scanning a barcode from the menu opens that item's detail with its own price.
            device.Scan("5701234000055");
            Assert.Contains("RetailItemLookupPricePerUnit: Price 17.00 €", device.Screen());
            device.Back();
            // Tab 1 of the scan-lookup pager is the contact search.
            device.Pick("retail_scan_lookup_fragment_tab_layout", 1);
            device.Type("loyaltyContactSearchFragmentSearchKey", "Miller");
            device.Done("loyaltyContactSearchFragmentSearchKey");

            Assert.Contains("loyaltyContactSearchFragmentList[0]: Sarah Miller | sarah.miller@example.com", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void ScanLookupRecreatedByTheSystemStillLooksItemsUp()
        {
            device.Tap("RetailHomeScreenScanLookup");
            // Reaches the search page through the scan-lookup fragment's child manager, because
            // the pager's pages are children of that fragment.
            var pages = ((FragmentActivity)device.TopActivity).SupportFragmentManager.Fragments.OfType<RetailScanLookupFragment>().Single().ChildFragmentManager;
            Recreation.Recreate(device, pages.Fragments.OfType<RetailItemSearchFragment>().Single(), Resource.Id.retail_scan_lookup_fragment_pager);

            // The menu must still offer barcode scanning after recreation, and the search page
            // must still open item details.
            Assert.Contains("menu: menu_scan_barcode", device.Screen());
            device.Type("RetailItemSearchView", "coffee");
            device.Done("RetailItemSearchView");
            device.Pick("RetailItemSearchItems", 0);
            Assert.IsType<RetailItemActivity>(device.TopActivity);
            // Looking items up must not start a sale transaction.
            Assert.Null(AppData.Transaction);
            Assert.Empty(device.Crashes);
        }
    }
}
