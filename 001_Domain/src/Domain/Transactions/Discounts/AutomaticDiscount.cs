/*
 * A Discount whose entry type is always Amount; RetailTransaction builds it from Auto, Discount,
 * GroupDiscount and PriceGroup DTO lines.
 */
using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts
{
    public class AutomaticDiscount : Discount
    {
        public AutomaticDiscount(Currency currency, decimal amount, decimal amountWithTax, decimal percentage, string description)
            : base(currency, amount, amountWithTax, percentage, description, DiscountEntryType.Amount)
        {
        }
    }
}
