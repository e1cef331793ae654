/*
 * An immutable discount value. The constructor wraps both amounts in Money of the given currency,
 * and no member changes any field afterwards. The subclasses differ only in whether the caller
 * picks the entry type.
 */
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts
{
    /// <summary>
    /// A discount on a sale line: its amount without and with tax, its percentage and how it was entered.
    /// </summary>
    public abstract class Discount
    {
        /// <summary>
        /// Amount without tax; RetailTransaction's DTO builder passes zero here and supplies the
        /// figure only as amountWithTax.
        /// </summary>
        private Money amount;
        private Money amountWithTax;
        private decimal percentage;
        private string description;
        /// <summary>
        /// Whether an amount or a percentage was entered; RetailTransaction's total discount
        /// spreading uses it to decide how the total is computed.
        /// </summary>
        private DiscountEntryType entryType;

        /// <summary>
        /// Currency may be null, as the DTO builder passes it; both Money values are then built
        /// with a null currency.
        /// </summary>
        protected Discount(Currency currency, decimal amount, decimal amountWithTax, decimal percentage, string description, DiscountEntryType entryType)
        {
            this.amount = new Money(amount, currency);
            this.amountWithTax = new Money(amountWithTax, currency);
            this.percentage = percentage;
            this.description = description;
            this.entryType = entryType;
        }

        public Money Amount
        {
            get { return amount; }
        }

        public Money AmountWithTax
        {
            get { return amountWithTax; }
        }

        public decimal Percentage
        {
            get { return percentage; }
        }

        public string Description
        {
            get { return description; }
        }

        public DiscountEntryType EntryType
        {
            get { return entryType; }
        }
    }
}
