// Takes one card payment on the payment terminal stand-in: BasicPaymentModel runs its four steps through
// TerminalPaymentController, which turns the terminal's answer into a tender line through
// TransactionService.GetStandAloneTenderLine and prints it with the EFT sequence number.
using System;
using System.Threading.Tasks;
using DordaVia.Infrastructure.ExternalAccessory.Payment;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using PaymentTerminal;

namespace EFTPayment
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            // The invariant culture makes "25.50" parse the same under any system locale. With no
            // argument, the amount is 25.50.
            decimal amount = args.Length > 0 ? decimal.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 25.50m;
            var terminal = new CardTerminal();
            // The connection is opened before the try block, so if OpenConnection throws,
            // CloseConnection is not called.
            terminal.OpenConnection();
            try
            {
                var cardTenderType = new TenderType("3") { Name = "Card", Function = TenderTypeFunction.Card };
                var controller = new TerminalPaymentController(terminal, new TransactionService(new TransactionRepository()),
                    cardTenderType, new Money(amount, new Currency("EUR")), "P0001", "101");
                await new BasicPaymentModel(controller).MakePaymentAsync();

                Console.WriteLine("EFT sequence number: {0}", controller.SequenceNumber);
            }
            finally
            {
                // The connection is closed even when the payment throws.
                terminal.CloseConnection();
            }
        }
    }
}
