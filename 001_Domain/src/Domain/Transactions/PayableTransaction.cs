using System;
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes.SpecialCase;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// A transaction that is paid with tender lines: checks each payment against the balance
    /// and the rules of its tender type, voids tender lines and works out the change back.
    /// </summary>
    public abstract class PayableTransaction : EntityBase
    {
        protected List<TenderLine> tenderLines;

        protected PayableTransaction()
        {
            tenderLines = new List<TenderLine>();
        }

        public List<TenderLine> TenderLines
        {
            get { return tenderLines; }
        }

        /// <summary>
        /// Amount still to be paid, in the transaction's currency; negative when over-tendered.
        /// </summary>
        public abstract Money BalanceAmount { get; }

        /// <summary>
        /// Called after a tender line was added or voided.
        /// </summary>
        protected abstract void TenderLinesChanged();

        public void AddTenderLine(Payment payment)
        {
            ValidateTenderAmount(payment);
            tenderLines.Add(new TenderLine(tenderLines.Count + 1, payment));
            TenderLinesChanged();
        }

        public void AddCurrencyTenderLine(CurrencyPayment payment)
        {
            AddTenderLine(payment);
        }

        public void AddPointTenderLine(PointPayment payment)
        {
            AddTenderLine(payment);
        }

        public void VoidTenderLine(int lineNumber)
        {
            TenderLine tenderLine = tenderLines.First(x => x.LineNumber == lineNumber);
            if (!tenderLine.Payment.TenderType.AllowVoiding)
            {
                throw new TenderLineVoidingNotAllowedException();
            }
            tenderLine.Voided = true;
            TenderLinesChanged();
        }

        /// <summary>
        /// The cash payment that gives back what was over-tendered (a negative amount), in the change
        /// tender type of the last tender line; above its minimum change amount in the tender type set for that.
        /// </summary>
        public Payment GetChangeBackPayment()
        {
            decimal changeBack = -RoundedBalance();
            Payment lastPayment = tenderLines.Last(x => !x.Voided).Payment;
            TenderType tenderType = lastPayment.TenderType;

            TenderType changeTenderType = tenderType;
            if (IsKnown(tenderType.ChangeTenderType))
            {
                changeTenderType = tenderType.ChangeTenderType;
            }
            if (tenderType.MinimumChangeAmount > decimal.Zero && changeBack > tenderType.MinimumChangeAmount
                && IsKnown(tenderType.AboveMinimumChangeTenderType))
            {
                changeTenderType = tenderType.AboveMinimumChangeTenderType;
            }

            return new CashPayment()
            {
                Amount = new Money(-changeBack, BalanceAmount.Currency),
                TenderType = changeTenderType,
                StoreId = lastPayment.StoreId,
                TerminalId = lastPayment.TerminalId,
                StaffId = lastPayment.StaffId,
                DateTime = DateTime.Now
            };
        }

        /// <summary>
        /// The payment's amount in the transaction's currency: foreign currency and point payments are
        /// divided by their exchange rate's currency factor.
        /// </summary>
        protected decimal GetPaymentAmountInTransactionCurrency(Payment payment)
        {
            CurrencyExchRate exchRate = null;
            if (payment is CurrencyPayment)
            {
                exchRate = (payment as CurrencyPayment).CurrencyExchRate;
            }
            else if (payment is PointPayment)
            {
                exchRate = (payment as PointPayment).CurrencyExchRate;
            }

            Currency currency = BalanceAmount.Currency;
            if (exchRate != null && exchRate.CurrencyFactor != decimal.Zero && payment.Amount.Currency != null
                && currency != null && payment.Amount.Currency.Id != currency.Id)
            {
                return payment.Amount.Value / exchRate.CurrencyFactor;
            }
            return payment.Amount.Value;
        }

        protected decimal RoundedBalance()
        {
            return Math.Round(BalanceAmount.Value, 2, MidpointRounding.AwayFromZero);
        }

        private void ValidateTenderAmount(Payment payment)
        {
            decimal balance = RoundedBalance();
            decimal amount = Math.Round(GetPaymentAmountInTransactionCurrency(payment), 2, MidpointRounding.AwayFromZero);
            if (balance <= decimal.Zero || amount <= decimal.Zero)
            {
                return;
            }

            TenderType tenderType = payment.TenderType;
            if (amount < balance && !tenderType.AllowUnderTendering)
            {
                throw new UndertenderingNotAllowedException();
            }
            if (amount > balance)
            {
                if (!tenderType.AllowOverTendering)
                {
                    throw new OvertenderingNotAllowedException();
                }
                if (tenderType.MaximumOverTenderAmount > decimal.Zero && amount - balance > tenderType.MaximumOverTenderAmount)
                {
                    throw new OvertenderingExceedsAllowedLimitException();
                }
            }
        }

        private static bool IsKnown(TenderType tenderType)
        {
            return tenderType != null && !(tenderType is UnknownTenderType) && !string.IsNullOrEmpty(tenderType.Id);
        }
    }
}
