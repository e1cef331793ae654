/*
 * Links a store and a tender type to a currency, with a description. The currency code is passed
 * to EntityBase as the Id, so it serves as the key rather than a separate field.
 */
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Currencies
{
    public class StoreTenderTypeCurrency : EntityBase, IAggregateRoot
    {
        private string storeId;
        private string tenderTypeId;
        private string description;

        /// <summary>
        /// Strings start empty rather than null, and the Id here is a generated GUID instead of a
        /// currency code.
        /// </summary>
        public StoreTenderTypeCurrency()
        {
            storeId = string.Empty;
            tenderTypeId = string.Empty;
            description = string.Empty;
        }

        public StoreTenderTypeCurrency(string currencyCode)
            : base(currencyCode)
        {
            storeId = string.Empty;
            tenderTypeId = string.Empty;
            description = string.Empty;
        }

        public string StoreId
        {
            get { return storeId; }
            set { storeId = value; }
        }

        public string TenderTypeId
        {
            get { return tenderTypeId; }
            set { tenderTypeId = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
    }
}
