using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Price
{
    /// <summary>
    /// Finds the unit price (with tax) of an item sold in a transaction.
    /// </summary>
    public abstract class PriceCalculator
    {
        public abstract Item CalculateItemPrice(RetailItem item, RetailTransaction transaction);
    }
}
