/*
 * Drives card payments end to end against CardTerminal: a TerminalPaymentController ties the
 * terminal to a TransactionService over the SQLite transaction repository, and BasicPaymentModel
 * runs the payment through it, so the tests read back the tender lines the controller built and
 * saved. EFTUtils.SequenceNumberUtils numbers each terminal request and keeps a list of numbers
 * still pending; the payment tests check that list is empty once a payment is settled. The asserts
 * that the first number handed out is 1 expect each test to begin with fresh sequence state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DordaVia.Infrastructure.ExternalAccessory.EFT;
using DordaVia.Infrastructure.ExternalAccessory.Payment;
using EFTPayment;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using PaymentTerminal;
using Xunit;
using DomainAuthorizationStatus = MelriVik.Mobile.POS.Core.Domain.Payments.AuthorizationStatus;

namespace Tests
{
    public class ExternalAccessoryTests : TestHome
    {
        /// <summary>
        /// A tender of function Card; the tests expect it to produce CardPayment lines.
        /// </summary>
        private static readonly TenderType CardTender = new TenderType("3") { Name = "Card", Function = TenderTypeFunction.Card };

        /// <summary>
        /// Each controller gets its own TransactionService and repository, the amount in EUR,
        /// terminal P0001 and staff 101, so payments in one test share only the terminal passed in.
        /// </summary>
        private static TerminalPaymentController Controller(CardTerminal terminal, decimal amount)
        {
            return new TerminalPaymentController(terminal, new TransactionService(new TransactionRepository()), CardTender,
                new Money(amount, new Currency("EUR")), "P0001", "101");
        }

        [Fact]
        public void SequenceNumbersIncreaseAndPendingOnesAreKeptReturnedAndCleared()
        {
            // Numbers are handed out one after another, starting at 1.
            int first = EFTUtils.SequenceNumberUtils.GetSequenceNumber();
            int second = EFTUtils.SequenceNumberUtils.GetSequenceNumber();
            Assert.Equal(1, first);
            Assert.Equal(2, second);

            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(first);
            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(second.ToString());
            // Adding an int or its string form is accepted, and adding 1 a second time leaves one
            // entry, so the list keeps each number once in the order it was first added.
            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(first);
            Assert.Equal(new[] { 1, 2 }, EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());

            // Removal takes the number as a string and leaves the rest in place.
            EFTUtils.SequenceNumberUtils.RemoveSequenceNumberFromPendingSequenceNumberList("1");
            Assert.Equal(new[] { 2 }, EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());

            EFTUtils.SequenceNumberUtils.ClearPendingSequenceNumberList();
            Assert.Empty(EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());
        }

        [Fact]
        public async Task CardPaymentThroughBasicPaymentModelGivesAnApprovedCardTenderLine()
        {
            var terminal = new CardTerminal();
            terminal.OpenConnection();
            var controller = Controller(terminal, 25.50m);

            // MakePaymentAsync reports true for the approved payment; the terminal approves it
            // because it is connected and 25.50 is above zero.
            Assert.True(await new BasicPaymentModel(controller).MakePaymentAsync());

            var line = Assert.Single(controller.SavedTenderLines);
            var payment = Assert.IsType<CardPayment>(line.Payment);
            Assert.Equal(25.50m, payment.Amount.Value);
            Assert.Equal(DomainAuthorizationStatus.Approved, payment.AuthorizationStatus);
            Assert.Equal(CardTerminal.CardNumber, payment.CardNumber);
            // The card payment keeps the terminal's own transaction id, which links the saved line
            // to the payment the terminal remembers.
            Assert.Equal(terminal.TransactionGetPreviousPayment().EftPaymentInfo.eftTransactionId, payment.EFTTransactionId);
            // The request took sequence number 1, and the empty pending list shows the number was
            // cleared once the payment finished.
            Assert.Equal(1, controller.SequenceNumber);
            Assert.Empty(EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());
        }

        [Fact]
        public async Task DeclinedPaymentKeepsNoTenderLineAndAnInterruptedOneIsFinalized()
        {
            var terminal = new CardTerminal();
            terminal.OpenConnection();
            // An amount of 0 is declined by the connected terminal, since it approves only amounts
            // above zero; the declined payment stays in TenderLines but is not saved.
            var declined = Controller(terminal, 0m);
            await new BasicPaymentModel(declined).MakePaymentAsync();
            Assert.Empty(declined.SavedTenderLines);
            Assert.Equal(DomainAuthorizationStatus.Declined, ((CardPayment)Assert.Single(declined.TenderLines).Payment).AuthorizationStatus);

            // A 9.90 payment made straight on the terminal, with sequence number 7 left pending,
            // imitates a payment the app started but never recorded.
            terminal.RequestPayment(new PaymentRequest { AmountBreakdown = new AmountBreakdown { TotalAmount = 9.90m }, CurrencyCode = "EUR" });
            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(7);
            var next = Controller(terminal, 4m);
            await new BasicPaymentModel(next).MakePaymentAsync();
            // The next controller is expected to recover the 9.90 payment from the terminal and
            // save it before its own 4.00 one, then clear the pending list.
            Assert.Equal(new[] { 9.90m, 4m }, next.SavedTenderLines.ConvertAll(l => l.Payment.Amount.Value));
            Assert.Empty(EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList());
        }

        [Fact]
        public void StandAloneTenderLineFollowsTheTenderTypeFunction()
        {
            var service = new TransactionService(new TransactionRepository());
            var amount = new Money(10m, new Currency("EUR"));
            TenderLine cash = service.GetStandAloneTenderLine(new TenderType("1") { Function = TenderTypeFunction.Cash }, amount, "", "", "", "", "",
                "P0001", "101", DateTime.Now, CardPayment.VerificationMethod.Unset, DomainAuthorizationStatus.Approved,
                MelriVik.Mobile.POS.Core.Domain.Payments.PaymentTransactionType.Sale, new Dictionary<string, string>());
            // A tender of function Cash gives a CashPayment.
            Assert.IsType<CashPayment>(cash.Payment);

            // A Pointcard tender is not turned into a stand-alone payment; Assert.Throws checks
            // for exactly Exception, so a subclass such as NotSupportedException would fail this
            // test.
            Assert.Throws<Exception>(() => service.GetStandAloneTenderLine(new TenderType("11") { Function = TenderTypeFunction.Pointcard }, amount,
                "", "", "", "", "", "P0001", "101", DateTime.Now, CardPayment.VerificationMethod.Unset, DomainAuthorizationStatus.Approved,
                MelriVik.Mobile.POS.Core.Domain.Payments.PaymentTransactionType.Sale, new Dictionary<string, string>()));
        }
    }
}
