/*
 * A store entity with its name, culture, tax group, currency and address; both constructors create
 * the Address, so it starts non-null.
 */
using MelriVik.Mobile.POS.Core.Domain.Addresses;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    public class Store : EntityBase
    {
        public Store()
        {
            Address = new Address();
        }

        public Store(string id)
            : base(id)
        {
            Address = new Address();
        }

        public string Name { get; set; }

        public string CultureName { get; set; }

        /// <summary>
        /// Business tax group id; VATTaxCalculator joins it with the item's tax group to find the
        /// VAT percentage.
        /// </summary>
        public string TaxGroupId { get; set; }

        public Currency Currency { get; set; }

        public Address Address { get; set; }
    }
}
