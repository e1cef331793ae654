/*
 * Names the two ways a discount is entered, each with an alias.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts
{
    public enum DiscountEntryType
    {
        Percentage,
        Amount,
        Percent = Percentage,
        Currency = Amount
    }
}
