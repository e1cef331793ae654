/*
 * A Discount whose entry type is chosen by the caller; the DTO builder creates it from Line and
 * LineDiscount lines with entry type Amount.
 */
using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts
{
    public class LineDiscount : Discount
    {
        public LineDiscount(Currency currency, decimal amount, decimal amountWithTax, decimal percentage, string description, DiscountEntryType entryType)
            : base(currency, amount, amountWithTax, percentage, description, entryType)
        {
        }
    }
}
