/*
 * Takes card payments on an EFT terminal and turns each terminal response into a stand-alone
 * tender line through TransactionService. CapturePaymentAsync puts a sequence number on the shared
 * pending list before calling the terminal and removes it only after the tender line exists.
 * FinalizePendingTransactionAsync walks that list and asks the terminal for its previous payment,
 * keeping only approved ones. SaveTenderLinesAsync copies the approved lines into
 * SavedTenderLines, and PrintTenderLineAsync writes every line to the console.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DordaVia.Infrastructure.ExternalAccessory.EFT;
using DordaVia.Infrastructure.ExternalAccessory.Payment;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using DomainAuthorizationStatus = MelriVik.Mobile.POS.Core.Domain.Payments.AuthorizationStatus;
using EFTAuthorizationStatus = DordaVia.Infrastructure.ExternalAccessory.EFT.AuthorizationStatus;

namespace EFTPayment
{
    /// <summary>
    /// Takes one card payment on a payment terminal and turns the terminal's answer into a tender line.
    /// </summary>
    public class TerminalPaymentController : IPaymentController
    {
        private readonly EFTBase terminal;
        private readonly TransactionService transactionService;
        private readonly TenderType tenderType;
        /// <summary>
        /// The requested amount. Its currency also labels every tender line, while each line's
        /// value comes from the terminal's response.
        /// </summary>
        private readonly Money amount;
        private readonly string terminalId;
        private readonly string staffId;

        /// <summary>
        /// Holds lines from captures and from recovered payments. Capture adds a line for every
        /// response, approved or not, so declined and error lines end up here too.
        /// </summary>
        public List<TenderLine> TenderLines { get; } = new List<TenderLine>();

        public List<TenderLine> SavedTenderLines { get; } = new List<TenderLine>();

        public int SequenceNumber { get; private set; }

        public TerminalPaymentController(EFTBase terminal, TransactionService transactionService, TenderType tenderType, Money amount, string terminalId, string staffId)
        {
            this.terminal = terminal;
            this.transactionService = transactionService;
            this.tenderType = tenderType;
            this.amount = amount;
            this.terminalId = terminalId;
            this.staffId = staffId;
        }

        public async Task FinalizePendingTransactionAsync()
        {
            // The pending list is read once, before the loop. Each number is removed after its
            // lookup whether or not that payment was approved. An exception from the terminal
            // leaves the remaining numbers pending.
            foreach (int pending in EFTUtils.SequenceNumberUtils.GetPendingSequenceNumberList())
            {
                PaymentResponse previous = await terminal.TransactionGetPreviousPaymentAsync();
                if (previous.AuthorizationStatus == EFTAuthorizationStatus.Approved)
                    TenderLines.Add(ToTenderLine(previous));
                EFTUtils.SequenceNumberUtils.RemoveSequenceNumberFromPendingSequenceNumberList(pending);
            }
        }

        public async Task CapturePaymentAsync()
        {
            // The number is marked pending before the terminal is asked, so a payment interrupted
            // before its tender line exists stays on the list for FinalizePendingTransactionAsync.
            SequenceNumber = EFTUtils.SequenceNumberUtils.GetSequenceNumber();
            EFTUtils.SequenceNumberUtils.AddSequenceNumberToPendingSequenceNumberList(SequenceNumber);
            PaymentResponse response = await terminal.RequestPaymentAsync(new PaymentRequest
            {
                AmountBreakdown = new AmountBreakdown { TotalAmount = amount.Value, BaseAmount = amount.Value },
                CurrencyCode = amount.Currency.Id
            });
            TenderLines.Add(ToTenderLine(response));
            // The number is cleared only after the line is added. If RequestPaymentAsync or
            // ToTenderLine throws, the number stays pending.
            EFTUtils.SequenceNumberUtils.RemoveSequenceNumberFromPendingSequenceNumberList(SequenceNumber);
        }

        public Task SaveTenderLinesAsync()
        {
            // Keeps only approved lines and appends them on each call. The cast assumes every
            // line's Payment is a CardPayment; any other type throws InvalidCastException.
            SavedTenderLines.AddRange(TenderLines.FindAll(line => ((CardPayment)line.Payment).AuthorizationStatus == DomainAuthorizationStatus.Approved));
            return Task.CompletedTask;
        }

        public Task PrintTenderLineAsync()
        {
            foreach (TenderLine line in TenderLines)
            {
                var payment = (CardPayment)line.Payment;
                Console.WriteLine("Tender line {0}: {1} {2} {3} {4} auth {5} EFT id {6} {7}", line.LineNumber, payment.TenderType.Name,
                    payment.Amount.Value, payment.Amount.Currency.Id, payment.CardNumber, payment.AuthenticationCode,
                    payment.EFTTransactionId, payment.AuthorizationStatus);
            }
            return Task.CompletedTask;
        }

        private TenderLine ToTenderLine(PaymentResponse response)
        {
            // The time is local DateTime.Now and the type is always Sale. The currency is the
            // requested one, even though the value is whatever the terminal reports.
            return transactionService.GetStandAloneTenderLine(tenderType, new Money(response.AmountBreakdown.TotalAmount, amount.Currency),
                response.EftPaymentInfo.authCode, response.EftPaymentInfo.cardNumber, response.EftPaymentInfo.cardType,
                response.EftPaymentInfo.eftMessage, response.EftPaymentInfo.eftTransactionId, terminalId, staffId, DateTime.Now,
                ToVerificationMethod(response.EftPaymentInfo.eftVerificationMethod), ToAuthorizationStatus(response.AuthorizationStatus),
                MelriVik.Mobile.POS.Core.Domain.Payments.PaymentTransactionType.Sale, response.EftReceiptInfo);
        }

        private static DomainAuthorizationStatus ToAuthorizationStatus(EFTAuthorizationStatus status)
        {
            // Approved stays Approved, Declined and UserRejected both become Declined, and every
            // other terminal status becomes Error.
            switch (status)
            {
                case EFTAuthorizationStatus.Approved:
                    return DomainAuthorizationStatus.Approved;
                case EFTAuthorizationStatus.Declined:
                case EFTAuthorizationStatus.UserRejected:
                    return DomainAuthorizationStatus.Declined;
                default:
                    return DomainAuthorizationStatus.Error;
            }
        }

        private static CardPayment.VerificationMethod ToVerificationMethod(EFTVerificationMethod method)
        {
            // Only None stays unset; every other method the terminal reports is recorded as Chip.
            return method == EFTVerificationMethod.None ? CardPayment.VerificationMethod.Unset : CardPayment.VerificationMethod.Chip;
        }
    }
}
