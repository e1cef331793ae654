/*
 * A customer account, keyed through EntityBase by its account number, holding name parts, contact
 * details, address, currency, blocking and tax and receipt settings; every property is freely
 * settable, so nothing here keeps them consistent.
 */
using MelriVik.Mobile.POS.Core.Domain.Addresses;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace MelriVik.Mobile.POS.Core.Domain.Customers
{
    /// <summary>
    /// A customer account; its id is the account number.
    /// </summary>
    public class Customer : EntityBase
    {
        public Customer(string id)
            : base(id)
        {
        }

        /// <summary>
        /// Name is kept apart from the name parts below; no code here builds one from the others.
        /// </summary>
        public string Name { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string NamePrefix { get; set; }

        public string NameSuffix { get; set; }

        public Address Address { get; set; }

        public string Url { get; set; }

        public string Email { get; set; }

        public Currency Currency { get; set; }

        public bool IsBlocked { get; set; }

        public int InclTax { get; set; }

        public string TaxGroup { get; set; }

        public int ReceiptOption { get; set; }

        /// <summary>
        /// ReceiptEmail is a separate field from Email, so a receipt address need not match the
        /// contact address.
        /// </summary>
        public string ReceiptEmail { get; set; }
    }
}
