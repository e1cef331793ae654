/*
 * Checks the rules of RetailTransaction for quantities, voiding, discounts and tendering, using a
 * transaction built by TransactionService over an in-memory price and tax setup. xUnit builds a
 * new instance of the class for each test, so each test starts from an empty transaction. Add,
 * Cash and Pay build sale lines, tender types and euro cash payments. Line numbers given to the
 * transaction are 1-based, while TenderLines is indexed from 0. Prices include tax, so the 25% VAT
 * on A is a fifth of its gross amount: 12.50 gross splits into 10.00 net and 2.50 tax.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Users;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RetailTransaction rules, priced by the real NAV price and VAT tax calculators over an in-memory price list and tax setup:
    /// item A costs 12.50 with 25% VAT, item B 4.00 without VAT.
    /// </summary>
    public class RetailTransactionTests : TestHome
    {
        /// <summary>
        /// Every amount in the tests is in this currency, including the store's own currency and
        /// the cash payments.
        /// </summary>
        private readonly Currency euro = new Currency("EUR");
        private readonly RetailTransaction transaction;

        /// <summary>
        /// The store's tax group DOM combines with an item's tax group to form the key looked up in
        /// PriceListRepository.GetTaxSetup.
        /// </summary>
        public RetailTransactionTests()
        {
            var terminal = new Terminal("T1")
            {
                Store = new Store("S1") { Currency = euro, TaxGroupId = "DOM" },
                User = new User("U1")
            };
            transaction = new TransactionService(new PriceListRepository()).CreateRetailTransaction(terminal);
        }

        /// <summary>
        /// Gives A the VAT25 tax group and any other id NOVAT. NOVAT has no entry in the tax setup,
        /// and the tests expect B to carry no tax.
        /// </summary>
        private void Add(string itemId, decimal qty = 1)
        {
            transaction.AddSaleLine(new RetailItem(itemId) { TaxGroupId = itemId == "A" ? "VAT25" : "NOVAT" }, qty, 0);
        }

        /// <summary>
        /// By default the tender type allows over-tendering, under-tendering and voiding. Tests
        /// switch one of these off to reach the matching refusal.
        /// </summary>
        private static TenderType Cash(bool overTender = true, bool underTender = true)
        {
            return new TenderType("CASH")
            {
                Function = TenderTypeFunction.Cash,
                AllowOverTendering = overTender,
                AllowUnderTendering = underTender,
                AllowVoiding = true
            };
        }

        private CashPayment Pay(decimal amount, TenderType tenderType)
        {
            return new CashPayment() { Amount = new Money(amount, euro), TenderType = tenderType };
        }

        [Fact]
        public void TransactionService_AddsItemPricedFromPriceListWithTax()
        {
            // 2 × 12.50 = 25.00 gross. Net is 25.00 / 1.25 = 20.00 and tax is 5.00. With no
            // payment the balance is the full 25.00.
            new TransactionService(new PriceListRepository()).AddItemToRetailTransaction(transaction, new RetailItem("A") { TaxGroupId = "VAT25" }, 2);

            Assert.Equal(25.00M, transaction.NetAmountWithTax.Value);
            Assert.Equal(20.00M, transaction.NetAmount.Value);
            Assert.Equal(5.00M, transaction.TaxAmount.Value);
            Assert.Equal(25.00M, transaction.BalanceAmount.Value);
            Assert.Equal(2, transaction.NumberOfItems);
            Assert.True(transaction.IsDirty);
        }

        #region Quantities

        [Fact]
        public void IncrementAndSetQty_RecalculateTheLine()
        {
            Add("A");
            transaction.IncrementQty(1);
            Assert.Equal(25.00M, transaction.NetAmountWithTax.Value);

            transaction.SetQty(1, 5);
            Assert.Equal(5, transaction.NumberOfItems);
            Assert.Equal(62.50M, transaction.NetAmountWithTax.Value);
        }

        [Fact]
        public void DecrementQty_KeepsAtLeastOne()
        {
            Add("A", 2);
            // The first decrement takes the quantity from 2 to 1. The second leaves it at 1, so
            // the line is never brought to zero.
            transaction.DecrementQty(1);
            transaction.DecrementQty(1);

            Assert.Equal(1M, transaction.GetSaleLine(1).Quantity);
            Assert.Equal(12.50M, transaction.NetAmountWithTax.Value);
        }

        [Fact]
        public void ReturnNextSaleLine_AddsOneReturnLineThatCountsAgainstTheTotal()
        {
            Add("A");
            transaction.ReturnNextSaleLine = true;
            Add("B");
            Add("B");

            Assert.True(transaction.GetSaleLine(2).IsReturnLine);
            Assert.False(transaction.GetSaleLine(3).IsReturnLine);
            Assert.Equal(12.50M, transaction.NetAmountWithTax.Value);
        }

        #endregion

        #region Void

        [Fact]
        public void VoidLine_LeavesTheLineOutOfTheTotals_AndVoidingAgainBringsItBack()
        {
            Add("A");
            Add("B");

            // The voided line stays in the list, so there are still two sale lines, but only B's
            // 4.00 counts. Voiding the same line again restores 12.50 + 4.00 = 16.50.
            transaction.VoidLine(1);
            Assert.True(transaction.GetSaleLine(1).Voided);
            Assert.Equal(4.00M, transaction.NetAmountWithTax.Value);
            Assert.Equal(2, transaction.NumberOfSaleLines);

            transaction.VoidLine(1);
            Assert.Equal(16.50M, transaction.NetAmountWithTax.Value);
        }

        [Fact]
        public void VoidTransaction_IsRefusedWhileTenderLinesStand()
        {
            Add("A");
            transaction.AddTenderLine(Pay(5M, Cash()));

            // A standing tender line blocks voiding the whole transaction. Once that tender line
            // is voided, the same call succeeds.
            Assert.Throws<VoidingDueToTenderlinesExceptions>(() => transaction.VoidTransaction());

            transaction.VoidTenderLine(1);
            transaction.VoidTransaction();
            Assert.Equal(TransactionStatus.Voided, transaction.GetStatus());
        }

        #endregion

        #region Discounts

        [Fact]
        public void LineDiscountPercentage_ReducesAmountAndTax()
        {
            Add("A", 2);
            // 10% of 25.00 is 2.50, leaving 22.50 gross. Its tax is 22.50 − 22.50 / 1.25 = 4.50.
            transaction.SetLineDiscountPercentage(1, 10M);

            Assert.Equal(2.50M, transaction.DiscountAmountWithTax.Value);
            Assert.Equal(22.50M, transaction.NetAmountWithTax.Value);
            Assert.Equal(4.50M, transaction.TaxAmount.Value);
        }

        [Fact]
        public void LineDiscountPercentage_AppliesToWhatTheAutomaticDiscountsLeave()
        {
            Add("A", 2);
            // The totals show this automatic discount taking 5.00 off the 25.00 line. The 10% then
            // applies to the remaining 20.00, giving 2.00, so the discount is 7.00 and the total
            // 18.00.
            transaction.GetSaleLine(1).AutomaticDiscounts.Add(new AutomaticDiscount(euro, 4.00M, 5.00M, 0M, "Mix and match"));
            transaction.SetLineDiscountPercentage(1, 10M);

            Assert.Equal(7.00M, transaction.DiscountAmountWithTax.Value);
            Assert.Equal(18.00M, transaction.NetAmountWithTax.Value);
        }

        [Fact]
        public void LineDiscount_AbovePercentageOrLineAmount_IsRefused()
        {
            Add("A");

            // 101% is above the percentage limit, and 12.51 is more than the 12.50 line. Both are
            // refused and the line keeps its full amount.
            Assert.Throws<LineDiscountPercentageTooHighException>(() => transaction.SetLineDiscountPercentage(1, 101M));
            Assert.Throws<LineDiscountHigherThanSaleLineAmountException>(() => transaction.SetLineDiscountAmount(1, 12.51M));
            Assert.Equal(12.50M, transaction.NetAmountWithTax.Value);
        }

        [Fact]
        public void TotalDiscountAmount_IsSpreadOverTheLinesByTheirAmount()
        {
            Add("A");
            Add("B");
            // 3.30 is 20% of the 16.50 total, so each line gets 20% of its own amount: 2.50 on A
            // and 0.80 on B. The remaining tax is that of A's 10.00: 2.00.
            transaction.SetTotalDiscountAmount(3.30M, true, false);

            Assert.Equal(2.50M, transaction.GetSaleLine(1).DiscountAmountWithTax.Value);
            Assert.Equal(0.80M, transaction.GetSaleLine(2).DiscountAmountWithTax.Value);
            Assert.Equal(13.20M, transaction.NetAmountWithTax.Value);
            Assert.Equal(2.00M, transaction.TaxAmount.Value);
        }

        [Fact]
        public void TotalDiscountAmount_AboveTheBalance_IsRefused()
        {
            Add("A");
            // The 10.00 payment leaves a balance of 2.50. A 2.60 total discount would go past it
            // and is refused; 2.50 exactly is accepted and clears the balance.
            transaction.AddTenderLine(Pay(10M, Cash()));

            Assert.Throws<TotalDiscountHighterThanTransactionBalanceException>(() => transaction.SetTotalDiscountAmount(2.60M, true, false));
            transaction.SetTotalDiscountAmount(2.50M, true, false);
            Assert.Equal(0M, transaction.BalanceAmount.Value);
        }

        [Fact]
        public void TotalDiscountPercentage_AboveHundredOrOnNothing_IsRefused()
        {
            // With no lines the gross amount is zero, so a total percentage is refused before any
            // line exists. After A is added, 100.5% is refused as too high.
            Assert.Throws<TotalDiscountZeroGrossAmountException>(() => transaction.SetTotalDiscountPercentage(10M, true));

            Add("A");
            Assert.Throws<TotalDiscountPercentageTooHighException>(() => transaction.SetTotalDiscountPercentage(100.5M, true));
        }

        [Fact]
        public void TotalDiscountPercentage_AlsoCoversLinesAddedLater()
        {
            Add("A");
            // The percentage stays in force after it is set. Once B is added it covers 16.50,
            // giving 1.65 off and 14.85 left.
            transaction.SetTotalDiscountPercentage(10M, true);
            Add("B");

            Assert.Equal(1.65M, transaction.DiscountAmountWithTax.Value);
            Assert.Equal(14.85M, transaction.NetAmountWithTax.Value);
        }

        [Fact]
        public void TotalDiscountAmount_IsDroppedWhenVoidingLeavesLessToDiscount()
        {
            Add("A");
            Add("B");
            transaction.SetTotalDiscountAmount(10M, true, false);

            // Voiding A leaves 4.00, less than the 10.00 total discount. The discount is dropped
            // entirely rather than cut down to 4.00.
            transaction.VoidLine(1);

            Assert.Equal(0M, transaction.TotalDiscount.AmountWithTax.Value);
            Assert.Equal(4.00M, transaction.NetAmountWithTax.Value);
        }

        #endregion

        #region Tendering and change back

        [Fact]
        public void CashOverTender_GivesChangeBackInTheChangeTenderType_ThenCanBePosted()
        {
            Add("A");
            TenderType cash = Cash();
            cash.ChangeTenderType = new TenderType("CHANGE");
            // Paying 20.00 against 12.50 over-tenders by 7.50. GetChangeBackPayment returns that
            // as a negative payment in the cash type's ChangeTenderType. Adding it brings the net
            // payment to 12.50 and the status to CanBePosted.
            transaction.AddTenderLine(Pay(20M, cash));

            Assert.Equal(TransactionStatus.OverTendered, transaction.GetStatus());
            Payment change = transaction.GetChangeBackPayment();
            Assert.Equal(-7.50M, change.Amount.Value);
            Assert.Equal("CHANGE", change.TenderType.Id);

            transaction.AddTenderLine(change);
            Assert.Equal(TransactionStatus.CanBePosted, transaction.GetStatus());
            Assert.Equal(12.50M, transaction.PaymentAmount.Value);
        }

        [Fact]
        public void ChangeAboveTheMinimum_UsesTheAboveMinimumTenderType()
        {
            Add("B");
            TenderType cash = Cash();
            cash.ChangeTenderType = new TenderType("CHANGE");
            cash.AboveMinimumChangeTenderType = new TenderType("VOUCHER");
            cash.MinimumChangeAmount = 5M;
            // The change is 10.00 − 4.00 = 6.00, which is above MinimumChangeAmount 5. It is
            // therefore paid in AboveMinimumChangeTenderType instead of ChangeTenderType.
            transaction.AddTenderLine(Pay(10M, cash));

            Assert.Equal("VOUCHER", transaction.GetChangeBackPayment().TenderType.Id);
        }

        [Fact]
        public void PartialPayment_IsUnderTendered_UnlessTheTenderTypeForbidsIt()
        {
            Add("A");
            // A 5.00 payment against 12.50 is refused when the tender type forbids
            // under-tendering. With it allowed, the payment stands and 7.50 remains.
            Assert.Throws<UndertenderingNotAllowedException>(() => transaction.AddTenderLine(Pay(5M, Cash(underTender: false))));

            transaction.AddTenderLine(Pay(5M, Cash()));
            Assert.Equal(TransactionStatus.UnderTendered, transaction.GetStatus());
            Assert.Equal(7.50M, transaction.BalanceAmount.Value);
        }

        [Fact]
        public void OverTender_IsRefusedWhenNotAllowedOrAboveTheLimit()
        {
            Add("A");
            TenderType limited = Cash();
            limited.MaximumOverTenderAmount = 5M;

            // 13.00 is refused outright because over-tendering is off. 17.51 over-tenders 12.50 by
            // 5.01, above the 5.00 limit. Neither refused attempt leaves a tender line behind.
            Assert.Throws<OvertenderingNotAllowedException>(() => transaction.AddTenderLine(Pay(13M, Cash(overTender: false))));
            Assert.Throws<OvertenderingExceedsAllowedLimitException>(() => transaction.AddTenderLine(Pay(17.51M, limited)));
            Assert.Empty(transaction.TenderLines);
        }

        [Fact]
        public void ForeignCurrencyTender_CountsAtTheExchangeRate()
        {
            Add("A");
            var dollar = new Currency("USD");
            // A factor of 2 means 10 USD counts as 10 / 2 = 5.00 EUR against the 12.50 balance,
            // leaving 7.50.
            transaction.AddCurrencyTenderLine(new CurrencyPayment()
            {
                Amount = new Money(10M, dollar),
                Currency = dollar,
                CurrencyExchRate = new CurrencyExchRate("USD") { CurrencyFactor = 2M },
                TenderType = Cash()
            });

            Assert.Equal(5M, transaction.PaymentAmount.Value);
            Assert.Equal(7.50M, transaction.BalanceAmount.Value);
        }

        #endregion

        #region Void tender line

        [Fact]
        public void VoidTenderLine_PutsTheAmountBackOnTheBalance()
        {
            Add("A");
            transaction.AddTenderLine(Pay(12.50M, Cash()));
            Assert.Equal(TransactionStatus.CanBePosted, transaction.GetStatus());

            // VoidTenderLine takes line number 1, which is TenderLines[0]. The voided payment no
            // longer counts, so the balance returns to 12.50 and the status to Normal.
            transaction.VoidTenderLine(1);

            Assert.True(transaction.TenderLines[0].Voided);
            Assert.Equal(12.50M, transaction.BalanceAmount.Value);
            Assert.Equal(TransactionStatus.Normal, transaction.GetStatus());
        }

        [Fact]
        public void VoidTenderLine_IsRefusedWhenTheTenderTypeForbidsVoiding()
        {
            Add("A");
            // Under-tendering must be allowed here because the 5.00 payment is below 12.50;
            // otherwise AddTenderLine would throw before the voiding rule is reached.
            TenderType card = new TenderType("CARD") { Function = TenderTypeFunction.Card, AllowUnderTendering = true, AllowVoiding = false };
            transaction.AddTenderLine(Pay(5M, card));

            Assert.Throws<TenderLineVoidingNotAllowedException>(() => transaction.VoidTenderLine(1));
            Assert.False(transaction.TenderLines[0].Voided);
        }

        #endregion

        /// <summary>
        /// The price list and tax setup the calculators read; the rest of the SQLite repository is not needed here.
        /// </summary>
        private class PriceListRepository : ILocalTransactionRepository
        {
            /// <summary>
            /// Returns 12.50 for item A and 4.00 for any other item. The store, variant, unit,
            /// customer group and loyalty arguments are ignored.
            /// </summary>
            public decimal GetItemPrice(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode)
            {
                return itemId == "A" ? 12.50M : 4.00M;
            }

            public Dictionary<string, string> GetTaxSetup()
            {
                // The only key is store group DOM joined to item group VAT25 with a semicolon,
                // giving 25%.
                return new Dictionary<string, string>() { { "DOM;VAT25", "25" } };
            }

            /// <summary>
            /// Every remaining member throws, so any test that tries to load, save or post a
            /// transaction fails at once.
            /// </summary>
            public RetailTransaction LoadUnconcludedRetailTransaction(RetailTransaction baseTrans) => throw new NotSupportedException();
            public void Save(RetailTransaction transaction) => throw new NotSupportedException();
            public void Delete(RetailTransaction transaction) => throw new NotSupportedException();
            public void SaveToTransactionHistory(RetailTransaction transaction) => throw new NotSupportedException();
            public void DeleteTransactionHistory() => throw new NotSupportedException();
            public List<TransactionHistoryDTO> GetTransactionHistory() => throw new NotSupportedException();
            public void SaveTenderLineToTenderHistory(string retailTransactionId, TenderLine tenderLine) => throw new NotSupportedException();
            public void RemoveTenderLineFromTenderHistory(string retailTransactionId, TenderLine tenderLine) => throw new NotSupportedException();
            public void DeleteTenderHistory() => throw new NotSupportedException();
            public List<TenderHistoryDTO> GetTenderHistory() => throw new NotSupportedException();
            public void PostOffLineTransaction(OffLineTransaction transaction) => throw new NotSupportedException();
            public void UpdateTransactionEmail(RetailTransaction transaction, string email, global::Domain.ILocalServiceContext context = null) => throw new NotSupportedException();
            public void MarkOffLineTransactionEmailAsSent(string transactionID, global::Domain.ILocalServiceContext context = null) => throw new NotSupportedException();
            public void MarkOffLineTransactionAsPosted(string transactionID, string newID, string newTransactionNumber, global::Domain.ILocalServiceContext context = null) => throw new NotSupportedException();
            public long GetOffLineTransactonCount(global::Domain.ILocalServiceContext context = null) => throw new NotSupportedException();
            public OffLineTransaction GetFirstOffLineTransaction(bool recursive, global::Domain.ILocalServiceContext context = null) => throw new NotSupportedException();
            public void DeleteOffLineTransaction(string id, bool recursive, global::Domain.ILocalServiceContext context = null) => throw new NotSupportedException();
        }
    }
}
