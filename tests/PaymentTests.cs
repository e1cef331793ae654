using System.Linq;
using System.Threading.Tasks;
using AndroidHost;
using DordaViaServicePCL.BackOffice;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Users;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using Presentation.Activities.Base;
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
        public PaymentTests()
        {
            // A new app process: nothing is shared with the previous run.
            AppData.InitialReplicationDone = false;
            AppData.Terminal = null;
            AppData.Transaction = null;
        }

        /// <summary>
        /// Starts the app on a fresh device, enters the first-run settings (terminal P0001) and logs staff 101 in.
        /// </summary>
        private static AndroidDevice LogIn()
        {
            var device = new AndroidDevice(typeof(PosActivity).Assembly);
            device.Type("SettingsScreenTerminalId", "P0001");
            device.Type("SettingsScreenUpdateFrequency", "0");
            device.Back();
            device.Type("Username", "101");
            device.Type("Password", "1234");
            device.Tap("LoginButton");
            return device;
        }

        [Fact]
        public async Task J10_SaleKeptOfflineIsReadBackWholeThenSentAndMarkedPosted()
        {
            using var device = LogIn();
            var repository = new SQLiteTransactionRepository();
            var service = new TransactionService(repository);
            var terminal = new SQLiteTerminalRepository().GetTerminal("P0001");
            terminal.User = new User("101");
            var items = new SQLiteItemRepository();
            var sale = service.CreateRetailTransaction(terminal);
            service.AddItemToRetailTransaction(sale, items.GetRetailItemById("10010"), 1);
            service.AddItemToRetailTransaction(sale, items.GetRetailItemById("10020"), 2);
            sale.AddTenderLine(new CashPayment
            {
                Amount = new Money(sale.BalanceAmount.Value, sale.BalanceAmount.Currency),
                TenderType = new TenderTypeRepository().GetTenderById("1", "S0001"),
                StoreId = "S0001",
                TerminalId = "P0001",
                StaffId = "101"
            });

            service.PostRetailTransactionLocally(repository, new WSTerminalRepository(), new OffLineTransaction(sale));

            Assert.Equal(1, service.GetOffLineTransactonCount(repository));
            var kept = service.GetFirstOffLineTransaction(repository, true).RetailTransaction;
            Assert.Equal(new[] { ("10010", 1M), ("10020", 2M) }, kept.SaleLines.OrderBy(l => l.LineNumber).Select(l => (l.Item.Id, l.Quantity)));
            Assert.Equal(sale.NetAmountWithTax.Value, kept.NetAmountWithTax.Value);
            Assert.Equal(0M, kept.BalanceAmount.Value);
            Assert.Equal(sale.PaymentAmount.Value, kept.TenderLines.Single().Payment.Amount.Value);
            Assert.Equal(sale.ReceiptNumber, kept.ReceiptNumber);

            AppData.Transaction = kept;
            Assert.True(await new TransactionModel(device.TopActivity).PostPreCalcRetailTransactionRemotelyAsync());

            var marked = service.GetFirstOffLineTransaction(repository, false);
            Assert.True(marked.Posted);
            var posted = BackOfficeStore.Read(data => data.Sales.Single(s => s.Id == marked.RetailTransaction.Id));
            Assert.Equal(new[] { "10010", "10020" }, posted.TransactionLines.OrderBy(l => l.LineNumber).Select(l => l.ItemId));
            Assert.Single(posted.TenderLines);
            Assert.Equal(posted.TransactionNumber, marked.RetailTransaction.TransactionNumber);
        }
    }
}
