/*
 * A Discount with entry type Amount; the DTO builder uses it for any discount line type it does
 * not otherwise map.
 */
using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts
{
    public class UnknownDiscount : Discount
    {
        public UnknownDiscount(Currency currency, decimal amount, decimal amountWithTax, decimal percentage, string description)
            : base(currency, amount, amountWithTax, percentage, description, DiscountEntryType.Amount)
        {
        }
    }
}
