/*
 * Checks paying and posting sales end to end. A sale is built on the device by barcode and item-id
 * entry and paid on the payment screen, and the results are read back from the screen, the
 * device's SQLite stores and the back office data. Sell opens the sales screen and enters codes,
 * ToPayment wraps it with login before and the pay tap after, and Pay types an amount before
 * tapping a tender button. Some tests skip the UI and create transactions through
 * TransactionService to check offline storage. Several tests change back office settings before
 * launch, so the app starts with those settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AndroidHost;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL.BackOffice;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Exceptions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using Presentation.Activities.Base;
using Presentation.Activities.Login;
using Presentation.Activities.RetailHome;
using Presentation.Models;
using Presentation.Utils;
using Xunit;
using SQLiteItemRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items.ItemRepository;
using SQLiteTerminalRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals.TerminalRepository;
using SQLiteTransactionRepository = MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions.TransactionRepository;
using WSTerminalRepository = Infrastructure.Data.WS.TerminalRepository;
using WSTransactionRepository = Infrastructure.Data.WS.Transactions.TransactionRepository;

namespace Tests
{
    /// <summary>
    /// Paying and posting a sale, offline sales, suspend/recall/void and the basket kept over log-off (J9-J12).
    /// </summary>
    public class PaymentTests : TestHome
    {
        /// <summary>
        /// Opens the sales screen (closing the first-time hint) and adds the items by barcode or item id.
        /// </summary>
        private static void Sell(AndroidDevice device, params string[] codes)
        {
            device.Tap("RetailHomeScreenSale");
            // The hint appears only on some visits, so it is dismissed only when the screen shows
            // one.
            if (device.Screen().Contains("hint: "))
            {
                device.Button("positive");
            }
            foreach (var code in codes)
            {
                // Each code is typed and submitted on its own. Barcodes and item ids go into the
                // same field.
                device.Type("RetailPosBarcode", code);
                device.Done("RetailPosBarcode");
            }
        }

        /// <summary>
        /// Logs in, sells the items and opens the payment screen.
        /// </summary>
        private static AndroidDevice ToPayment(params string[] codes)
        {
            var device = AppStart.LaunchAndLogIn();
            Sell(device, codes);
            device.Tap("pos_total_pay");
            return device;
        }

        private static void Pay(AndroidDevice device, string tender, string amount)
        {
            // The amount has to be in the field before the tender button is tapped.
            device.Type("PaymentAmount", amount);
            device.Tap(tender);
        }

        [Fact]
        public void J9_SalePaidPartCardPartCashIsPostedWithChangeBackAndItsReceiptPrinted()
        {
            using var device = ToPayment("5701234000017", "10020", "30020");
            // The three items entered total 28.25.
            Assert.Contains("PaymentBalance: 28.25 €", device.Screen());

            // Paying 20 by card leaves 28.25 - 20 = 8.25 due.
            Pay(device, "PaymentPayCard", "20");
            Assert.Contains("PaymentBalance: 8.25 €", device.Screen());
            var transactionService = new TransactionService(new SQLiteTransactionRepository());
            // Before the sale is posted, the card payment is held in the tender history with
            // tender type 3 and the terminal, store and staff ids of the logged-in session.
            var card = transactionService.GetTenderHistory().Single().TenderLine.Payment;
            Assert.Equal(("3", "P0001", "S0001", "101"), (card.TenderType.Id, card.TerminalId, card.StoreId, card.StaffId));
            // Paying 20 in cash against 8.25 due gives 20 - 8.25 = 11.75 change.
            Pay(device, "PaymentPayCash", "20");
            Assert.Contains("dialog: Receipt - Change back 11.75 €", device.Screen());
            // Answering Yes leads to the receipt being printed and sent to the back office, which
            // the next lines check.
            device.Button("Yes");

            Assert.Contains("toast: Receipt printed on Printer HW01", device.Screen());
            Assert.Contains("RetailPosList: (no items)", device.Screen());
            Assert.Equal(0, AppData.Transaction.NumberOfSaleLines);
            var receipt = BackOfficeStore.Read(data => data.SentReceipts.Last().Text);
            foreach (var text in new[] { "Coffee beans 1 kg", "Green tea 100 g", "Chocolate", "Card", "Cash" })
            {
                Assert.Contains(text, receipt);
            }
            // Exactly one sale exists in the back office. Its receipt number finds it again
            // through the web repository, with all three lines.
            var receiptNumber = BackOfficeStore.Read(data => data.Sales.Single().ReceiptNumber);
            var found = new WSTransactionRepository().GetTransactionByReceiptNumber(receiptNumber);
            Assert.Equal(3, found.SaleLines.Count);
            // Tender history is empty once the sale is posted, and no exception has been logged.
            Assert.Empty(transactionService.GetTenderHistory());
            Assert.Empty(new ExceptionRepository().GetNLatestExceptions(10));
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void J9_TenderLineVoidedBeforePostingLeavesTheBalance()
        {
            using var device = ToPayment("5701234000017");
            // Paying 5 by card leaves 19.90 - 5 = 14.90.
            Pay(device, "PaymentPayCard", "5");
            Assert.Contains("PaymentBalance: 14.90 €", device.Screen());

            device.Menu("MenuViewTenderLines");
            Assert.Contains("TenderLineItems[0]: Card - 5.00 € | Void", device.Screen());
            // The line's action changes from Void to Voided. After going back, the full 19.90 is
            // due again and the transaction's status is Normal.
            device.Tap("tender_line_void");
            Assert.Contains("TenderLineItems[0]: Card - 5.00 € | Voided", device.Screen());
            device.Back();

            Assert.Contains("PaymentBalance: 19.90 €", device.Screen());
            Assert.Equal(TransactionStatus.Normal, AppData.Transaction.GetStatus());
        }

        [Fact]
        public void J9_OverAndUnderTenderingAreRefusedWithTheirMessages()
        {
            // Turns off the AUT flag of tender type 3 before launch, so the app starts with the
            // changed setting. The card refusals below depend on it.
            BackOfficeStore.Change(data => data.StoreTenderTypes.Single(t => t.Tti == "3").AUT = false);
            using var device = ToPayment("5701234000017");

            // With 19.90 due, 25 by card is over and 10 by card is under, and both are refused.
            Pay(device, "PaymentPayCard", "25");
            Assert.Contains("dialog: Over-tendering is not allowed for this tender type.", device.Screen());
            device.Button("OK");
            Pay(device, "PaymentPayCard", "10");
            Assert.Contains("dialog: Under-tendering is not allowed for this tender type.", device.Screen());
            device.Button("OK");
            // 1020 in cash exceeds the over-tender limit. None of the three refused payments
            // changes the balance.
            Pay(device, "PaymentPayCash", "1020");
            Assert.Contains("dialog: The amount exceeds the allowed over-tender limit.", device.Screen());
            device.Button("OK");
            Assert.Contains("PaymentBalance: 19.90 €", device.Screen());
        }

        [Fact]
        public async Task J10_SaleKeptOfflineIsReadBackWholeThenSentAndMarkedPosted()
        {
            using var device = AppStart.LaunchAndLogIn();
            var repository = new SQLiteTransactionRepository();
            var service = new TransactionService(repository);
            var terminal = new SQLiteTerminalRepository().GetTerminal("P0001");
            terminal.User = new User("101");
            var items = new SQLiteItemRepository();
            var sale = service.CreateRetailTransaction(terminal);
            service.AddItemToRetailTransaction(sale, items.GetRetailItemById("10010"), 1);
            service.AddItemToRetailTransaction(sale, items.GetRetailItemById("10020"), 2);
            // Pays the whole balance in cash with tender type 1, so the stored sale should have a
            // zero balance.
            sale.AddTenderLine(new CashPayment
            {
                Amount = new Money(sale.BalanceAmount.Value, sale.BalanceAmount.Currency),
                TenderType = new TenderTypeRepository().GetTenderById("1", "S0001"),
                StoreId = "S0001",
                TerminalId = "P0001",
                StaffId = "101"
            });

            // Stores the sale as an offline transaction in the device database instead of sending
            // it.
            service.PostRetailTransactionLocally(repository, new WSTerminalRepository(), new OffLineTransaction(sale));

            Assert.Equal(1, service.GetOffLineTransactonCount(repository));
            // The sale read back must match the one stored: lines in number order, the net total,
            // a zero balance and the single cash amount.
            var kept = service.GetFirstOffLineTransaction(repository, true).RetailTransaction;
            Assert.Equal(new[] { ("10010", 1M), ("10020", 2M) }, kept.SaleLines.OrderBy(l => l.LineNumber).Select(l => (l.Item.Id, l.Quantity)));
            Assert.Equal(sale.NetAmountWithTax.Value, kept.NetAmountWithTax.Value);
            Assert.Equal(0M, kept.BalanceAmount.Value);
            Assert.Equal(sale.PaymentAmount.Value, kept.TenderLines.Single().Payment.Amount.Value);

            // The model posts AppData.Transaction, so the stored sale is placed there first.
            AppData.Transaction = kept;
            Assert.True(await new TransactionModel(device.TopActivity).PostPreCalcRetailTransactionRemotelyAsync());

            // After a successful remote post, the offline entry can still be read and is marked
            // posted.
            var marked = service.GetFirstOffLineTransaction(repository, false);
            Assert.True(marked.Posted);
            var posted = BackOfficeStore.Read(data => data.Sales.Single(s => s.Id == marked.RetailTransaction.Id));
            Assert.Equal(new[] { "10010", "10020" }, posted.TransactionLines.OrderBy(l => l.LineNumber).Select(l => l.ItemId));
            Assert.Single(posted.TenderLines);
            // The back office keeps the transaction number the device assigned.
            Assert.Equal(posted.TransactionNumber, marked.RetailTransaction.TransactionNumber);
        }

        [Fact]
        public void J11_SuspendedBasketIsRecalledIntactAndAVoidedTransactionIsGone()
        {
            using var device = AppStart.LaunchAndLogIn();
            Sell(device, "5701234000017", "10020");
            device.Menu("home");
            // Item 4 of the home menu suspends the sale under the typed name TABLE7. Afterwards
            // the home screen is on top and no transaction is current.
            device.Pick("RecyclerView", 4);
            device.Type("editTextField", "TABLE7");
            device.Button("positive");
            Assert.IsType<RetailHomeActivity>(device.TopActivity);
            Assert.Null(AppData.Transaction);

            device.Tap("RetailHomeScreenRecall");
            Assert.Contains("SuspendedTransactionsList[0]: TABLE7 [", device.Screen());
            device.Pick("SuspendedTransactionsList", 0);
            var recalled = device.Screen();
            Assert.Contains("Coffee beans 1 kg | Qty 1 | 19.90 €", recalled);
            Assert.Contains("Green tea 100 g | Discount 0.65 € | Qty 1 | 5.85 €", recalled);
            // 19.90 + 5.85 = 25.75.
            Assert.Contains("pos_total_total: 25.75 €", recalled);
            // Recalling the basket removes it from the back office's suspended list.
            Assert.Empty(BackOfficeStore.Read(data => data.Suspended));

            // Going back from a recalled basket asks whether to void it. After OK, the back office
            // records the sale as voided.
            device.Back();
            Assert.Contains("dialog: Void the transaction?", device.Screen());
            device.Button("OK");
            Assert.IsType<RetailHomeActivity>(device.TopActivity);
            Assert.Null(AppData.Transaction);
            Assert.Equal(EntryStatus.Voided, BackOfficeStore.Read(data => data.Sales.Single().EntryStatus));
        }

        [Fact]
        public void J12_BasketOpenAtAutoLogOffIsThereAfterLoggingInAgain()
        {
            // Sets the terminal's auto log-off value to 1 before launch. The 62 second wait below
            // is expected to pass that limit and return to login.
            BackOfficeStore.Change(data => data.Terminals.Single(t => t.Id == "P0001").ALogOff = 1);
            using (var device = AppStart.LaunchAndLogIn())
            {
                Sell(device, "5701234000017", "10020");
                device.Wait(TimeSpan.FromSeconds(62));
                Assert.IsType<LoginActivity>(device.TopActivity);
            }

            // The app starts again in a new process: the basket comes from the device's database.
            AppData.Transaction = null;
            // Both values are reset so that nothing kept in memory can satisfy the later
            // assertions.
            AppData.Terminal = null;
            // A new device is built on the app assembly without LaunchAndLogIn, so only LogIn is
            // used next.
            using (var device = new AndroidDevice(typeof(PosActivity).Assembly))
            {
                AppStart.LogIn(device);
                device.Tap("RetailHomeScreenSale");
                var screen = device.Screen();
                Assert.Contains("Coffee beans 1 kg | Qty 1", screen);
                Assert.Contains("Green tea 100 g", screen);
            }
        }
    }
}
