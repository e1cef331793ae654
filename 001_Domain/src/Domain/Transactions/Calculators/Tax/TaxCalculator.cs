using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Tax
{
    /// <summary>
    /// Finds the tax percentage (e.g. 25 for 25%) of an item sold in a transaction.
    /// </summary>
    public abstract class TaxCalculator
    {
        public abstract decimal GetItemTaxPercentage(RetailItem item, RetailTransaction transaction);
    }
}
