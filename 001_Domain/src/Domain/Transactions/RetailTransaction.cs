/*
 * Holds a retail sale's sale lines and income/expense lines, plus the tender lines inherited from
 * PayableTransaction, and keeps its money totals by summing those lines. Every line, customer or
 * discount change goes through Changed. Changed recalculates each sale line with the tax
 * calculator, totals the non-voided lines with return lines counted negative, spreads any total
 * discount again over the discountable lines, recalculates, and marks the transaction dirty. A
 * tender line change redoes only the balance: net with tax, plus income/expense, minus payments.
 * The other constructors and BuildFromDTO rebuild a transaction from back-office answers or stored
 * DTOs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Customers.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Price;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Tax;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// A sale on a terminal: sale lines, income/expense lines and tender lines, the discounts on them,
    /// and the totals worked out locally with the price and tax calculators (until the back office calculates it).
    /// </summary>
    public class RetailTransaction : PayableTransaction
    {
        /// <summary>
        /// Source of the store and its currency; the first constructor reads
        /// terminal.Store.Currency, so terminal and its Store must be set there. The stored-totals
        /// constructor leaves terminal and both calculators unset.
        /// </summary>
        protected Terminal terminal;
        /// <summary>
        /// Handed to every new SaleLine, including lines rebuilt from a DTO.
        /// </summary>
        protected PriceCalculator priceCalculator;
        protected TaxCalculator taxCalculator;
        /// <summary>
        /// Sale lines and income/expense lines draw their numbers from one sequence
        /// (NumberOfTransactionLines + 1), so numbers interleave across the two lists.
        /// </summary>
        protected List<SaleLine> saleLines;
        protected List<IncomeExpenseLine> incomeExpenseLines;

        /// <summary>
        /// Currency of every Money total and new line; the first constructor takes it from the
        /// store, the stored-totals constructor from netAmount.
        /// </summary>
        private Currency currency;
        /// <summary>
        /// A "none" value, with zero amount, zero percentage and entry type Amount, stands for no
        /// total discount instead of null in the main constructor and BuildFromDTO.
        /// </summary>
        private TotalDiscount totalDiscount;
        private Customer customer;
        private LoyaltyContact loyaltyContact;
        private bool voided;

        /// <summary>
        /// These Money totals are created once and afterwards updated through their Value rather
        /// than replaced.
        /// </summary>
        private Money netAmount;
        private Money netAmountWithTax;
        private Money grossAmount;
        private Money grossAmountWithTax;
        private Money incomeExpenseAmount;
        private Money balanceAmount;
        private Money discountAmount;
        private Money discountAmountWithTax;
        private Money paymentAmount;
        private Money taxAmount;
        /// <summary>
        /// Sum of non-voided sale line quantities, truncated to int; return lines add to it
        /// positively.
        /// </summary>
        private int numberOfItems;

        #region Constructors

        /// <summary>
        /// Requires a terminal with a Store; all totals start at zero in the store currency and the
        /// total discount starts as none.
        /// </summary>
        public RetailTransaction(Terminal terminal, PriceCalculator priceCalculator, TaxCalculator taxCalculator)
        {
            this.terminal = terminal;
            this.priceCalculator = priceCalculator;
            this.taxCalculator = taxCalculator;
            currency = terminal.Store.Currency;

            saleLines = new List<SaleLine>();
            incomeExpenseLines = new List<IncomeExpenseLine>();
            totalDiscount = NoTotalDiscount();

            TransactionNumber = string.Empty;
            ReceiptNumber = string.Empty;
            BeginDateTime = DateTime.Now;

            netAmount = new Money(decimal.Zero, currency);
            netAmountWithTax = new Money(decimal.Zero, currency);
            grossAmount = new Money(decimal.Zero, currency);
            grossAmountWithTax = new Money(decimal.Zero, currency);
            incomeExpenseAmount = new Money(decimal.Zero, currency);
            balanceAmount = new Money(decimal.Zero, currency);
            discountAmount = new Money(decimal.Zero, currency);
            discountAmountWithTax = new Money(decimal.Zero, currency);
            paymentAmount = new Money(decimal.Zero, currency);
            taxAmount = new Money(decimal.Zero, currency);
        }

        /// <summary>
        /// A transaction built on the original one from what the back office returned: its lines carry the back office's values.
        /// </summary>
        public RetailTransaction(RetailTransaction originalTransaction, string id, string transactionNumber, string receiptNumber, DateTime transactionDate,
            TotalDiscount totalDiscount, string loyaltyCardNumber, string customerId, List<SaleLine> saleLines, List<IncomeExpenseLine> incomeExpenseLines,
            List<TenderLine> tenderLines, bool isDirty)
            : this(originalTransaction.terminal, originalTransaction.priceCalculator, originalTransaction.taxCalculator)
        {
            Id = id;
            TransactionNumber = transactionNumber ?? string.Empty;
            ReceiptNumber = receiptNumber;
            // Keeps the original start time instead of the "now" set by the chained constructor.
            BeginDateTime = originalTransaction.BeginDateTime;
            EndDateTime = transactionDate;
            RefundedFromStoreNo = originalTransaction.RefundedFromStoreNo;
            RefundedFromTerminalNo = originalTransaction.RefundedFromTerminalNo;
            RefundedFromTransNo = originalTransaction.RefundedFromTransNo;
            RefundedReceiptNo = originalTransaction.RefundedReceiptNo;

            if (totalDiscount != null)
            {
                this.totalDiscount = totalDiscount;
            }

            if (!string.IsNullOrEmpty(customerId))
            {
                // Reuses the original Customer object when its Id matches; otherwise a placeholder
                // UnknownCustomer holding only the id. An empty customerId leaves no customer.
                customer = originalTransaction.Customer != null && originalTransaction.Customer.Id == customerId
                    ? originalTransaction.Customer
                    : new UnknownCustomer(customerId);
            }
            if (!string.IsNullOrEmpty(loyaltyCardNumber))
            {
                // A match on either the card id or the contact id keeps the original contact and
                // whatever it carries; otherwise an UnknownLoyaltyContact is created from the
                // number.
                loyaltyContact = originalTransaction.LoyaltyContact != null
                                 && (originalTransaction.LoyaltyContact.CardId == loyaltyCardNumber || originalTransaction.LoyaltyContact.Id == loyaltyCardNumber)
                    ? originalTransaction.LoyaltyContact
                    : new UnknownLoyaltyContact(loyaltyCardNumber);
            }

            // Lines are added as given and keep their own line numbers; nothing is renumbered.
            this.saleLines.AddRange(saleLines);
            this.incomeExpenseLines.AddRange(incomeExpenseLines);
            this.tenderLines.AddRange(tenderLines);

            // Totals come from the received lines without spreading the total discount again;
            // Calculate does not touch IsDirty, which is then taken from the caller.
            Calculate(true);
            IsDirty = isDirty;
        }

        /// <summary>
        /// A transaction built from the back office's answer, with the back office's totals (amounts with tax).
        /// </summary>
        public RetailTransaction(RetailTransaction originalTransaction, string id, string transactionNumber, string receiptNumber, DateTime transactionDate,
            TotalDiscount totalDiscount, string loyaltyCardNumber, string customerId, List<SaleLine> saleLines, List<IncomeExpenseLine> incomeExpenseLines,
            List<TenderLine> tenderLines, bool vatIncluded, decimal amount, decimal preDiscountAmount, decimal taxAmount, decimal incomeExpenseAmount, decimal lineDiscount)
            : this(originalTransaction, id, transactionNumber, receiptNumber, transactionDate, totalDiscount, loyaltyCardNumber, customerId, saleLines,
                incomeExpenseLines, tenderLines, false)
        {
            // Overwrites the totals worked out by the chained constructor with the back office's
            // figures, e.g. amount 100 with tax 20 gives net 80.
            netAmountWithTax.Value = amount;
            this.taxAmount.Value = taxAmount;
            netAmount.Value = amount - taxAmount;
            grossAmountWithTax.Value = preDiscountAmount;
            discountAmountWithTax.Value = lineDiscount;
            // grossAmount still holds the local sum from the chained Calculate, so the discount
            // without tax is that local gross minus the back office's net, e.g. local gross 90 and
            // net 80 give 10.
            discountAmount.Value = grossAmount.Value - netAmount.Value;
            this.incomeExpenseAmount.Value = incomeExpenseAmount;
            // paymentAmount comes from the chained Calculate over the given tender lines; e.g.
            // amount 100, income/expense 5 and payments 60 leave a balance of 45.
            balanceAmount.Value = amount + incomeExpenseAmount - paymentAmount.Value;
        }

        /// <summary>
        /// A transaction read back with its stored totals; its terminal and lines are set afterwards.
        /// </summary>
        public RetailTransaction(TotalDiscount totalDiscount, Customer customer, Money netAmount, Money netAmountWithTax, Money grossAmount, Money grossAmountWithTax,
            Money incomeExpenseAmount, Money balanceAmount, Money discountAmount, Money discountAmountWithTax, Money paymentAmount, Money taxAmount, int numberOfItems)
        {
            // Leaves terminal, both calculators, loyalty contact and dates unset; tender lines
            // start empty through the base constructor. netAmount must be non-null because its
            // Currency is read.
            saleLines = new List<SaleLine>();
            incomeExpenseLines = new List<IncomeExpenseLine>();
            currency = netAmount.Currency;

            this.totalDiscount = totalDiscount;
            this.customer = customer;
            this.netAmount = netAmount;
            this.netAmountWithTax = netAmountWithTax;
            this.grossAmount = grossAmount;
            this.grossAmountWithTax = grossAmountWithTax;
            this.incomeExpenseAmount = incomeExpenseAmount;
            this.balanceAmount = balanceAmount;
            this.discountAmount = discountAmount;
            this.discountAmountWithTax = discountAmountWithTax;
            this.paymentAmount = paymentAmount;
            this.taxAmount = taxAmount;
            this.numberOfItems = numberOfItems;

            TransactionNumber = string.Empty;
            ReceiptNumber = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Start as empty strings in every constructor; BuildFromDTO turns a null number into
        /// empty, while the back-office constructor does so for TransactionNumber but takes
        /// ReceiptNumber as given.
        /// </summary>
        public string TransactionNumber { get; set; }
        public string ReceiptNumber { get; set; }
        public DateTime? BeginDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }

        /// <summary>
        /// Refund references to the original sale; the back-office constructors copy all four from
        /// the original transaction.
        /// </summary>
        public string RefundedFromStoreNo { get; set; }
        public string RefundedFromTerminalNo { get; set; }
        public string RefundedFromTransNo { get; set; }
        public string RefundedReceiptNo { get; set; }

        /// <summary>
        /// The totals are local estimates until the back office has calculated the transaction.
        /// </summary>
        public bool IsDirty { get; set; }

        public bool RemoteCalculationNeeded { get; set; }

        /// <summary>
        /// The next sale line added is a return line.
        /// </summary>
        public bool ReturnNextSaleLine { get; set; }

        /// <summary>
        /// NAVPriceCalculator and VATTaxCalculator read Terminal.Store, so pricing and tax need
        /// this set.
        /// </summary>
        public Terminal Terminal
        {
            get { return terminal; }
            set { terminal = value; }
        }

        public PriceCalculator PriceCalculator
        {
            get { return priceCalculator; }
        }

        /// <summary>
        /// NAVPriceCalculator uses Customer.TaxGroup as the customer discount group; BuildFromDTO
        /// fills it from the DTO's CustDiscGroup.
        /// </summary>
        public Customer Customer
        {
            get { return customer; }
        }

        public LoyaltyContact LoyaltyContact
        {
            get { return loyaltyContact; }
        }

        public TotalDiscount TotalDiscount
        {
            get { return totalDiscount; }
        }

        /// <summary>
        /// Set only by VoidTransaction; GetStatus reports Voided before checking anything else.
        /// </summary>
        public bool Voided
        {
            get { return voided; }
        }

        public List<SaleLine> SaleLines
        {
            get { return saleLines; }
        }

        public List<IncomeExpenseLine> IncomeExpenseLines
        {
            get { return incomeExpenseLines; }
        }

        public int NumberOfSaleLines
        {
            get { return saleLines.Count; }
        }

        /// <summary>
        /// Includes voided lines, and new line numbers are taken from it plus one.
        /// </summary>
        public int NumberOfTransactionLines
        {
            get { return saleLines.Count + incomeExpenseLines.Count; }
        }

        public int NumberOfItems
        {
            get { return numberOfItems; }
        }

        /// <summary>
        /// All totals are in the transaction's currency and signed, since return lines subtract.
        /// </summary>
        public Money NetAmount
        {
            get { return netAmount; }
        }

        public Money NetAmountWithTax
        {
            get { return netAmountWithTax; }
        }

        public Money GrossAmount
        {
            get { return grossAmount; }
        }

        public Money GrossAmountWithTax
        {
            get { return grossAmountWithTax; }
        }

        public Money IncomeExpenseAmount
        {
            get { return incomeExpenseAmount; }
        }

        /// <summary>
        /// Net with tax plus income/expense minus payments; it is updated by Calculate and on every
        /// tender line change.
        /// </summary>
        public override Money BalanceAmount
        {
            get { return balanceAmount; }
        }

        public Money DiscountAmount
        {
            get { return discountAmount; }
        }

        public Money DiscountAmountWithTax
        {
            get { return discountAmountWithTax; }
        }

        public Money PaymentAmount
        {
            get { return paymentAmount; }
        }

        public Money TaxAmount
        {
            get { return taxAmount; }
        }

        #endregion

        #region Customer and loyalty contact

        /// <summary>
        /// With calculate false the customer is only stored, and the totals stay as they are until
        /// Changed or Calculate runs.
        /// </summary>
        public void AddCustomer(Customer customer, bool calculate)
        {
            this.customer = customer;
            if (calculate)
            {
                Changed();
            }
        }

        /// <summary>
        /// Always recalculates, since the customer's discount group can affect prices.
        /// </summary>
        public void ClearCustomer()
        {
            customer = null;
            Changed();
        }

        /// <summary>
        /// Same pattern as AddCustomer: only calculate triggers Changed.
        /// </summary>
        public void AddLoyaltyContact(LoyaltyContact loyaltyContact, bool calculate)
        {
            this.loyaltyContact = loyaltyContact;
            if (calculate)
            {
                Changed();
            }
        }

        public void RemoveLoyaltyContact()
        {
            loyaltyContact = null;
            Changed();
        }

        #endregion

        #region Lines

        /// <summary>
        /// The line number is the count of all lines plus one, e.g. 2 sale lines and 1
        /// income/expense line give number 4. ReturnNextSaleLine applies to this one line and is
        /// then reset.
        /// </summary>
        public void AddSaleLine(RetailItem item, decimal quantity, int originalTransactionLineNo)
        {
            SaleLine saleLine = new SaleLine(NumberOfTransactionLines + 1, item, quantity, currency, priceCalculator, ReturnNextSaleLine);
            saleLine.OriginalTransactionLineNo = originalTransactionLineNo;
            saleLines.Add(saleLine);
            ReturnNextSaleLine = false;
            Changed();
        }

        /// <summary>
        /// Shares the line numbering with sale lines; its amount goes into the balance and never
        /// takes part in discounts or tax totals.
        /// </summary>
        public void AddIncomeExpenseLine(string accountNumber, decimal amount, string tenderLineReference)
        {
            incomeExpenseLines.Add(new IncomeExpenseLine(NumberOfTransactionLines + 1, accountNumber, amount, tenderLineReference, currency));
            Changed();
        }

        /// <summary>
        /// The n-th sale line (1 is the first added).
        /// </summary>
        public SaleLine GetSaleLine(int position)
        {
            // Indexes the list in insertion order, not by LineNumber; position 0 or a position
            // past the end throws.
            return saleLines[position - 1];
        }

        /// <summary>
        /// The n-th line of the transaction, sale and income/expense lines together in line number order.
        /// </summary>
        public BaseLine GetTransactionLine(int position)
        {
            return saleLines.Cast<BaseLine>().Concat(incomeExpenseLines).OrderBy(x => x.LineNumber).ElementAt(position - 1);
        }

        public void IncrementQty(int lineNumber)
        {
            FindSaleLine(lineNumber).IncrementQty();
            Changed();
        }

        /// <summary>
        /// Takes one off the line's quantity; a line keeps at least one.
        /// </summary>
        public void DecrementQty(int lineNumber)
        {
            SaleLine saleLine = FindSaleLine(lineNumber);
            // Quantities of 1 or less, fractions such as 0.5 included, are left alone and nothing
            // is recalculated.
            if (saleLine.Quantity <= decimal.One)
            {
                return;
            }
            saleLine.DecrementQty();
            Changed();
        }

        public void SetQty(int lineNumber, decimal qty)
        {
            // Zero or negative quantities are ignored with no exception and no recalculation.
            if (qty <= decimal.Zero)
            {
                return;
            }
            FindSaleLine(lineNumber).SetQty(qty);
            Changed();
        }

        /// <summary>
        /// Voids the line, or brings a voided line back.
        /// </summary>
        public void VoidLine(int lineNumber)
        {
            SaleLine saleLine = FindSaleLine(lineNumber);
            if (saleLine.Voided)
            {
                saleLine.Unvoid();
            }
            else
            {
                saleLine.Void();
            }
            Changed();
        }

        public void PriceOverride(int lineNumber, decimal price)
        {
            // The price is handed to the line without any range check here.
            FindSaleLine(lineNumber).PriceOverride(price);
            Changed();
        }

        public void VoidTransaction()
        {
            // Only unvoided tender lines block voiding. Totals are not recalculated; the
            // transaction is just flagged voided and dirty.
            if (tenderLines.Any(x => !x.Voided))
            {
                throw new VoidingDueToTenderlinesExceptions();
            }
            voided = true;
            IsDirty = true;
        }

        /// <summary>
        /// First throws InvalidOperationException when no sale line has this number; income/expense
        /// line numbers are not searched.
        /// </summary>
        private SaleLine FindSaleLine(int lineNumber)
        {
            return saleLines.First(x => x.LineNumber == lineNumber);
        }

        #endregion

        #region Discounts

        public void SetLineDiscountPercentage(int lineNumber, decimal percentage)
        {
            // 100 is allowed; anything above throws before the line is touched.
            if (percentage > 100M)
            {
                throw new LineDiscountPercentageTooHighException();
            }
            FindSaleLine(lineNumber).SetLineDiscountPercentage(percentage);
            Changed();
        }

        /// <summary>
        /// Sets the line's discount (with tax); it may not exceed what is left of the line after its other discounts.
        /// </summary>
        public void SetLineDiscountAmount(int lineNumber, decimal amount)
        {
            SaleLine saleLine = FindSaleLine(lineNumber);
            // What remains of the line is gross with tax minus the automatic and total discount
            // shares, e.g. 50 − 5 − 10 = 35, so 35 is accepted and 35.01 throws.
            decimal lineAmount = saleLine.GrossAmountWithTax.Value - saleLine.AutomaticDiscountAmountWithTax.Value - saleLine.TotalDiscount.AmountWithTax.Value;
            if (amount > lineAmount)
            {
                throw new LineDiscountHigherThanSaleLineAmountException();
            }
            saleLine.SetLineDiscountAmount(amount);
            Changed();
        }

        /// <summary>
        /// Sets a total discount of a percentage of the transaction; with calculate it is spread over the sale lines.
        /// </summary>
        public void SetTotalDiscountPercentage(decimal percentage, bool calculate)
        {
            if (percentage > 100M)
            {
                throw new TotalDiscountPercentageTooHighException();
            }
            // Checked only when calculating: a positive percentage over a zero discountable amount
            // (e.g. every line voided or a return) throws, while 0% passes.
            if (calculate && percentage > decimal.Zero && DiscountableAmount() == decimal.Zero)
            {
                throw new TotalDiscountZeroGrossAmountException();
            }

            // Replaces any previous total discount, whether amount or percentage; its amounts stay
            // zero and the line shares come from DistributeTotalDiscount.
            totalDiscount = new TotalDiscount(currency, decimal.Zero, decimal.Zero, percentage, string.Empty, DiscountEntryType.Percentage);
            // Without calculate the discount is only stored, and lines keep their old shares until
            // the next Changed spreads it through CheckIfTotalDiscountApplies.
            if (calculate)
            {
                DistributeTotalDiscount();
                Changed();
            }
        }

        /// <summary>
        /// Sets a total discount amount (with tax); with calculate it is spread over the sale lines.
        /// Unless skipValidation, it may not exceed the balance the transaction would have without a total discount.
        /// </summary>
        public void SetTotalDiscountAmount(decimal amount, bool calculate, bool skipValidation)
        {
            if (!skipValidation)
            {
                // Adds back the total discount already spread on the lines, so a new amount is
                // judged against the pre-discount balance, e.g. balance 80 with 20 distributed
                // allows up to 100.
                decimal balanceWithoutTotalDiscount = BalanceAmount.Value + DistributedTotalDiscount();
                // The limit is rounded to 2 decimals away from zero, so a limit of 99.995 allows
                // 100.00.
                if (amount > Math.Round(balanceWithoutTotalDiscount, 2, MidpointRounding.AwayFromZero))
                {
                    throw new TotalDiscountHighterThanTransactionBalanceException();
                }
            }

            // Stored as the amount with tax; the without-tax amount stays zero.
            totalDiscount = new TotalDiscount(currency, decimal.Zero, amount, decimal.Zero, string.Empty, DiscountEntryType.Amount);
            if (calculate)
            {
                DistributeTotalDiscount();
                Changed();
            }
        }

        /// <summary>
        /// Spreads the total discount again over the sale lines as they are now; a total discount
        /// that no longer fits (nothing left to discount, or an amount above it) is removed.
        /// </summary>
        public void CheckIfTotalDiscountApplies()
        {
            // With no total discount set there is nothing to spread, and no recalculation happens.
            if (totalDiscount.AmountWithTax.Value == decimal.Zero && totalDiscount.Percentage == decimal.Zero)
            {
                return;
            }

            decimal discountable = DiscountableAmount();
            // A percentage discount has a zero AmountWithTax, so it is dropped only when nothing
            // is discountable, while an amount is also dropped when it exceeds the discountable
            // sum.
            if (discountable <= decimal.Zero || totalDiscount.AmountWithTax.Value > discountable)
            {
                totalDiscount = NoTotalDiscount();
            }
            // Runs even after the discount was dropped, so the lines' old shares are set back to
            // zero.
            DistributeTotalDiscount();
            // Calculate rather than Changed, because Changed would call this method again; IsDirty
            // is left as it is.
            Calculate(true);
        }

        private TotalDiscount NoTotalDiscount()
        {
            return new TotalDiscount(currency, decimal.Zero, decimal.Zero, decimal.Zero, string.Empty, DiscountEntryType.Amount);
        }

        private IEnumerable<SaleLine> DiscountableSaleLines()
        {
            // Voided lines and return lines never get a total discount share.
            return saleLines.Where(x => !x.Voided && !x.IsReturnLine);
        }

        private decimal DiscountableAmount()
        {
            // Gross with tax less automatic discounts, e.g. lines of 60 − 0 and 40 − 10 give 90;
            // line and total discounts are not subtracted.
            return DiscountableSaleLines().Sum(x => x.GrossAmountWithTax.Value - x.AutomaticDiscountAmountWithTax.Value);
        }

        private decimal DistributedTotalDiscount()
        {
            return DiscountableSaleLines().Sum(x => x.TotalDiscount.AmountWithTax.Value);
        }

        /// <summary>
        /// Gives each discountable sale line its share of the total discount, in proportion to its amount;
        /// the last line takes what rounding leaves.
        /// </summary>
        private void DistributeTotalDiscount()
        {
            List<SaleLine> lines = DiscountableSaleLines().ToList();
            decimal discountable = DiscountableAmount();
            // With percentage entry, e.g. 10% of 90 gives 9; with amount entry the stored amount
            // with tax is used as it is.
            decimal total = totalDiscount.EntryType == DiscountEntryType.Percentage
                ? discountable * totalDiscount.Percentage / 100M
                : totalDiscount.AmountWithTax.Value;

            decimal distributed = decimal.Zero;
            for (int i = 0; i < lines.Count; i++)
            {
                decimal share = decimal.Zero;
                // With nothing discountable every share stays zero, which also avoids a division
                // by zero.
                if (discountable != decimal.Zero)
                {
                    share = i == lines.Count - 1
                        ? total - distributed
                        : total * (lines[i].GrossAmountWithTax.Value - lines[i].AutomaticDiscountAmountWithTax.Value) / discountable;
                }
                distributed += share;
                lines[i].SetTotalDiscount(share, totalDiscount.Percentage, totalDiscount.EntryType);
            }
            // Clears any share left on voided or return lines so they do not keep a total
            // discount.
            foreach (SaleLine saleLine in saleLines.Where(x => x.Voided || x.IsReturnLine))
            {
                if (saleLine.TotalDiscount.AmountWithTax.Value != decimal.Zero)
                {
                    saleLine.SetTotalDiscount(decimal.Zero, decimal.Zero, DiscountEntryType.Amount);
                }
            }
        }

        #endregion

        #region Calculation and status

        /// <summary>
        /// Works out the totals from the lines; with calculateSaleLines the changed sale lines are priced and calculated first.
        /// </summary>
        public void Calculate(bool calculateSaleLines)
        {
            if (calculateSaleLines)
            {
                foreach (SaleLine saleLine in saleLines)
                {
                    // Every sale line, voided ones included, is recalculated with the tax
                    // calculator and this transaction as context.
                    saleLine.Calculate(taxCalculator, this);
                }
            }

            decimal net = 0M, netWithTax = 0M, gross = 0M, grossWithTax = 0M, discount = 0M, discountWithTax = 0M, tax = 0M, items = 0M;
            foreach (SaleLine saleLine in saleLines.Where(x => !x.Voided))
            {
                // Return lines count negative in every sum, e.g. a sale of 100 and a return of 30
                // give a net of 70.
                decimal sign = saleLine.IsReturnLine ? -1M : 1M;
                net += sign * saleLine.NetAmount.Value;
                netWithTax += sign * saleLine.NetAmountWithTax.Value;
                gross += sign * saleLine.GrossAmount.Value;
                grossWithTax += sign * saleLine.GrossAmountWithTax.Value;
                discount += sign * saleLine.DiscountAmount.Value;
                discountWithTax += sign * saleLine.DiscountAmountWithTax.Value;
                tax += sign * saleLine.TaxAmount.Value;
                // Quantity is added unsigned, so returns still raise the item count.
                items += saleLine.Quantity;
            }

            netAmount.Value = net;
            netAmountWithTax.Value = netWithTax;
            grossAmount.Value = gross;
            grossAmountWithTax.Value = grossWithTax;
            discountAmount.Value = discount;
            discountAmountWithTax.Value = discountWithTax;
            taxAmount.Value = tax;
            // The cast truncates, e.g. 2.5 items are reported as 2.
            numberOfItems = (int)items;

            // Only non-voided income/expense lines count.
            incomeExpenseAmount.Value = incomeExpenseLines.Where(x => !x.Voided).Sum(x => x.Amount.Value);
            CalculateBalance();
        }

        /// <summary>
        /// Voided if voided; CanBePosted when nothing is left to pay on a transaction with lines or payments;
        /// otherwise Normal until paid, then UnderTendered or OverTendered.
        /// </summary>
        public TransactionStatus GetStatus()
        {
            if (voided)
            {
                return TransactionStatus.Voided;
            }

            bool anyTenderLines = tenderLines.Any(x => !x.Voided);
            // Rounded to 2 decimals away from zero, so a balance of 0.004 counts as paid.
            decimal balance = RoundedBalance();
            // An empty transaction with a zero balance falls through to Normal; one with only an
            // unvoided payment at a zero balance can be posted.
            if (balance == decimal.Zero && (anyTenderLines || saleLines.Any(x => !x.Voided)))
            {
                return TransactionStatus.CanBePosted;
            }
            if (!anyTenderLines)
            {
                return TransactionStatus.Normal;
            }
            // Example: 100 due and 60 paid give a balance of 40, so UnderTendered; 120 paid gives
            // −20, so OverTendered.
            return balance > decimal.Zero ? TransactionStatus.UnderTendered : TransactionStatus.OverTendered;
        }

        public bool IsEmpty()
        {
            // Voided lines still count, so a transaction whose lines are all voided is not empty.
            return NumberOfTransactionLines == 0;
        }

        public void CanTransactionBeSuspendedRemotely()
        {
            // Returns normally when at least one sale line is unvoided; income/expense lines alone
            // do not count.
            if (!saleLines.Any(x => !x.Voided))
            {
                throw new SuspendWithNoSaleLinesException();
            }
        }

        protected override void TenderLinesChanged()
        {
            // Payments do not change line prices or discounts, so only the balance is redone.
            CalculateBalance();
        }

        private void CalculateBalance()
        {
            // Foreign-currency and point payments are converted by the base class before summing.
            paymentAmount.Value = tenderLines.Where(x => !x.Voided).Sum(x => GetPaymentAmountInTransactionCurrency(x.Payment));
            balanceAmount.Value = netAmountWithTax.Value + incomeExpenseAmount.Value - paymentAmount.Value;
        }

        /// <summary>
        /// The order matters: lines are calculated first so DiscountableAmount sees fresh gross
        /// amounts, then CheckIfTotalDiscountApplies spreads the discount and calculates again.
        /// When a total discount is set, that makes two Calculate passes per change.
        /// </summary>
        private void Changed()
        {
            Calculate(true);
            CheckIfTotalDiscountApplies();
            IsDirty = true;
        }

        #endregion

        #region Building from a DTO

        /// <summary>
        /// Fills this transaction with a transaction read back from the device or the back office; its lines keep the stored values.
        /// </summary>
        public virtual void BuildFromDTO(TransactionDTO dto)
        {
            Id = dto.Id;
            TransactionNumber = dto.TransactionNo ?? string.Empty;
            ReceiptNumber = dto.ReceiptNo ?? string.Empty;
            BeginDateTime = dto.BeginDate;

            // An amount wins over a percentage when both are positive; neither is spread here, so
            // the lines keep their stored discount values.
            if (dto.ManualTotalDiscountAmount > decimal.Zero)
            {
                totalDiscount = new TotalDiscount(currency, decimal.Zero, dto.ManualTotalDiscountAmount, decimal.Zero, string.Empty, DiscountEntryType.Amount);
            }
            else if (dto.ManualTotalPercentage > decimal.Zero)
            {
                totalDiscount = new TotalDiscount(currency, decimal.Zero, decimal.Zero, dto.ManualTotalPercentage, string.Empty, DiscountEntryType.Percentage);
            }
            else
            {
                totalDiscount = NoTotalDiscount();
            }

            customer = null;
            if (!string.IsNullOrEmpty(dto.CustomerId))
            {
                // A placeholder customer with only the id; its TaxGroup takes the DTO's discount
                // group, which NAVPriceCalculator reads as the customer discount group.
                customer = new UnknownCustomer(dto.CustomerId) { TaxGroup = dto.CustDiscGroup };
            }

            loyaltyContact = null;
            if (!string.IsNullOrEmpty(dto.MemberCardNo))
            {
                loyaltyContact = new UnknownLoyaltyContact(dto.MemberCardNo);
                // Every published offer from the DTO is marked selected before the list is
                // attached to the contact.
                dto.PublishedOffers.ForEach(x => x.Selected = true);
                loyaltyContact.PublishedOffers = dto.PublishedOffers;
            }

            // The existing lines are discarded, and sale lines are rebuilt in DTO order with the
            // DTO's line numbers.
            saleLines.Clear();
            foreach (ItemLineDTO itemLine in dto.itemLines)
            {
                saleLines.Add(BuildSaleLine(itemLine, dto));
            }

            incomeExpenseLines.Clear();
            foreach (IncomeExpenseLineDTO line in dto.incomeExpenseLines)
            {
                incomeExpenseLines.Add(IncomeExpenseLine.FromRepository(line.lineNo, line.accountNo, line.amount, line.tenderLineReference, currency, line.voided));
            }

            tenderLines.Clear();
            // Tender lines without a payment are skipped; the others keep their DTO line number
            // and voided flag.
            foreach (TenderLineDTO line in dto.tenderLines.Where(x => x.payment != null))
            {
                tenderLines.Add(new TenderLine(line.lineNo, line.payment, line.voided));
            }

            // Totals come from the rebuilt lines; IsDirty is unchanged and the total discount is
            // not spread again.
            Calculate(true);
        }

        private SaleLine BuildSaleLine(ItemLineDTO itemLine, TransactionDTO dto)
        {
            Items.Item item;
            // Hospitality transactions get a placeholder item carrying the DTO's deal flag,
            // modifiers and deal lines; retail ones look the item up locally.
            if (this is HospTransaction)
            {
                UnknownHospItem hospItem = new UnknownHospItem(itemLine.ItemId);
                hospItem.IsADeal = itemLine.IsADeal;
                hospItem.ModifierDTOs.AddRange(itemLine.ModifierDTOs);
                hospItem.TextModifierDTOs.AddRange(itemLine.TextModifierDTOs);
                hospItem.DealLineDTOs.AddRange(itemLine.DealLineDTOs);
                if (!string.IsNullOrEmpty(itemLine.UomId))
                {
                    hospItem.UnitOfMeasure = new UnitOfMeasure(itemLine.UomId);
                }
                item = hospItem;
            }
            else
            {
                // A barcode lookup is used when a barcode id is present, otherwise an id lookup,
                // both with the DTO's unit of measure and through the DTO's own item repository.
                RetailItem retailItem = !string.IsNullOrEmpty(itemLine.BarcodeId)
                    ? dto.iItemLocalRepository.GetRetailItemByBarcode(itemLine.BarcodeId, itemLine.UomId)
                    : dto.iItemLocalRepository.GetRetailItemById(itemLine.ItemId, itemLine.UomId);
                // A variant from the DTO applies only when the looked-up item has none selected;
                // if no variant matches, Find leaves SelectedVariant null.
                if (retailItem.SelectedVariant == null && !string.IsNullOrEmpty(itemLine.VariantId))
                {
                    retailItem.SelectedVariant = retailItem.Variants.Find(x => x.Id == itemLine.VariantId);
                }
                item = retailItem;
            }

            List<Discount> discounts = itemLine.Discounts.Select(BuildDiscount).ToList();

            // Free texts count as selected when their quantity is above zero.
            List<HospStandardText> freeTexts = itemLine.FreeTextDTOs.Select(x => new HospStandardText()
            {
                Description = x.Description,
                Selected = x.Qty > 0,
                ExternalIdRO = x.ExternalIdRO,
                ExternalLineNumberRO = x.ExternalLineNumberRO,
                KitchenStatusRO = x.KitchenStatusRO,
                KitchenStatusCodeRO = x.KitchenStatusCodeRO
            }).ToList();

            int seatId;
            // A seat id that is null or not an integer becomes 0.
            if (!int.TryParse(itemLine.SeatId, out seatId))
            {
                seatId = 0;
            }

            // Passes the DTO's prices, amounts, discounts and kitchen data so the line carries the
            // stored values.
            return SaleLine.FromRepository(itemLine.LineNumber, item, itemLine.Qty, currency, priceCalculator, itemLine.IsReturnLine, itemLine.Voided,
                itemLine.ManualPrice, discounts, itemLine.ManualDiscountPercentage, itemLine.ManualDiscountAmount, itemLine.NetPrice, itemLine.Price,
                itemLine.NetAmount, itemLine.TaxAmount, freeTexts, seatId, itemLine.ExternalIdRO, itemLine.KitchenRoutingRO, itemLine.LineKitchenStatusRO,
                itemLine.LineKitchenStatusCodeRO, itemLine.ItemDescriptionRO, itemLine.MenuTypeId, itemLine.MenuTypeCode);
        }

        private static Discount BuildDiscount(DiscountLineDTO line)
        {
            // Two DTO type names map to each kind, and every kind is built with no currency, a
            // zero amount without tax and the DTO's amount as the amount with tax.
            switch (line.DiscountType)
            {
                case DiscountLineDTO.DiscType.Line:
                case DiscountLineDTO.DiscType.LineDiscount:
                    return new LineDiscount(null, decimal.Zero, line.DiscountAmount, line.DiscountPercent, line.Description, DiscountEntryType.Amount);
                case DiscountLineDTO.DiscType.Total:
                case DiscountLineDTO.DiscType.TotalDiscount:
                    return new TotalDiscount(null, decimal.Zero, line.DiscountAmount, line.DiscountPercent, line.Description, DiscountEntryType.Amount);
                case DiscountLineDTO.DiscType.Auto:
                case DiscountLineDTO.DiscType.Discount:
                case DiscountLineDTO.DiscType.GroupDiscount:
                case DiscountLineDTO.DiscType.PriceGroup:
                    return new AutomaticDiscount(null, decimal.Zero, line.DiscountAmount, line.DiscountPercent, line.Description);
                default:
                    // Unmapped DTO types become UnknownDiscount instead of failing.
                    return new UnknownDiscount(null, decimal.Zero, line.DiscountAmount, line.DiscountPercent, line.Description);
            }
        }

        #endregion
    }
}
