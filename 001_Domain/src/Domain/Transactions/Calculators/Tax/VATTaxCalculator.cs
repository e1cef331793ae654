/*
 * Looks up an item's VAT percentage in a tax setup map that is loaded from the local transaction
 * repository on first use and then kept for the life of the calculator.
 */
using System.Collections.Generic;
using System.Globalization;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Tax
{
    /// <summary>
    /// Reads the VAT percentage from the replicated tax setup, by the store's business tax group
    /// and the item's product tax group.
    /// </summary>
    public class VATTaxCalculator : TaxCalculator
    {
        private ILocalTransactionRepository repository;
        /// <summary>
        /// Keyed by store tax group id, a semicolon and item tax group id; the values are
        /// percentages held as text.
        /// </summary>
        private Dictionary<string, string> taxSetup;

        public VATTaxCalculator(ILocalTransactionRepository repository)
        {
            this.repository = repository;
        }

        public override decimal GetItemTaxPercentage(RetailItem item, RetailTransaction transaction)
        {
            // Loaded only once, so later changes to the repository's tax setup are not seen by
            // this instance.
            if (taxSetup == null)
            {
                taxSetup = repository.GetTaxSetup();
            }

            string taxPercent;
            decimal percentage;
            // Example: store group "A" and item group "B" give the key "A;B". A missing key, or
            // text that does not parse in the current culture, gives zero.
            if (taxSetup.TryGetValue(transaction.Terminal.Store.TaxGroupId + ";" + item.TaxGroupId, out taxPercent)
                && decimal.TryParse(taxPercent, NumberStyles.Any, CultureInfo.CurrentCulture, out percentage))
            {
                return percentage;
            }
            return decimal.Zero;
        }
    }
}
