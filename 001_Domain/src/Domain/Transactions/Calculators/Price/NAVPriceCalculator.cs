using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Price
{
    /// <summary>
    /// Reads the item's price from the replicated price list: first for the customer's discount group,
    /// then the general price; an item without a price list entry keeps its own unit price.
    /// </summary>
    public class NAVPriceCalculator : PriceCalculator
    {
        private ILocalTransactionRepository repository;

        public NAVPriceCalculator(ILocalTransactionRepository repository)
        {
            this.repository = repository;
        }

        public override Item CalculateItemPrice(RetailItem item, RetailTransaction transaction)
        {
            string storeId = transaction.Terminal.Store.Id;
            string variantId = item.SelectedVariant != null ? item.SelectedVariant.Id : string.Empty;
            string uomId = item.UnitOfMeasure != null ? item.UnitOfMeasure.Id : string.Empty;
            string customerDiscountGroup = transaction.Customer != null && transaction.Customer.TaxGroup != null ? transaction.Customer.TaxGroup : string.Empty;

            decimal price = repository.GetItemPrice(storeId, item.Id, variantId, uomId, customerDiscountGroup, string.Empty);
            if (price == decimal.Zero && customerDiscountGroup != string.Empty)
            {
                price = repository.GetItemPrice(storeId, item.Id, variantId, uomId, string.Empty, string.Empty);
            }
            if (price == decimal.Zero)
            {
                price = item.UnitPrice;
            }

            item.Price = new Money(price, transaction.Terminal.Store.Currency);
            return item;
        }
    }
}
