/*
 * Holds a postal address with two phone numbers as plain mutable strings and formats the address
 * parts as one comma-separated line. Nothing is validated or normalized: any field may be null,
 * and ToString skips null or empty parts.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Addresses
{
    public sealed class Address
    {
        private string address1;
        private string address2;
        private string city;
        private string stateProvinceRegion;
        private string postalCode;
        private string country;
        private string phoneNumber;
        private string cellPhoneNumber;

        public string Address1
        {
            get { return address1; }
            set { address1 = value; }
        }

        public string Address2
        {
            get { return address2; }
            set { address2 = value; }
        }

        public string City
        {
            get { return city; }
            set { city = value; }
        }

        public string StateProvinceRegion
        {
            get { return stateProvinceRegion; }
            set { stateProvinceRegion = value; }
        }

        public string PostalCode
        {
            get { return postalCode; }
            set { postalCode = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        /// <summary>
        /// The two phone numbers can be set only through these properties. Neither constructor sets
        /// them, and ToString leaves them out.
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; }
        }

        public string CellPhoneNumber
        {
            get { return cellPhoneNumber; }
            set { cellPhoneNumber = value; }
        }

        public Address()
        {
            
        }

        /// <summary>
        /// Phone and cell phone numbers stay null here. The arguments are stored as given, nulls
        /// included.
        /// </summary>
        public Address(
            string address1,
            string address2,
            string city,
            string stateProvinceRegion,
            string postalCode,
            string country)
        {
            this.address1 = address1;
            this.address2 = address2;
            this.city = city;
            this.stateProvinceRegion = stateProvinceRegion;
            this.postalCode = postalCode;
            this.country = country;
        }

        /// <summary>
        /// This is a convenience method for formatting the address in its entirety.
        /// </summary>
        /// <returns>A formatted address.</returns>
        public override string ToString()
        {
            // Parts are appended in a fixed order, with postal code before state/province/region.
            // If every part is null or empty, the result is the empty string.
            var formatted = string.Empty;
            if (!string.IsNullOrEmpty(address1))
            {
                formatted += "" + address1 + ", ";
            }

            if (!string.IsNullOrEmpty(address2))
            {
                formatted += "" + address2 + ", ";
            }

            if (!string.IsNullOrEmpty(city))
            {
                formatted += "" + city + ", ";
            }

            if (!string.IsNullOrEmpty(postalCode))
            {
                formatted += "" + postalCode + ", ";
            }

            if (!string.IsNullOrEmpty(stateProvinceRegion))
            {
                formatted += "" + stateProvinceRegion + ", ";
            }

            if (!string.IsNullOrEmpty(country))
            {
                // Country adds no separator since it always comes last, while each earlier part
                // adds ", ".
                formatted += "" + country;
            }

            // Removes the separator left by whichever part came last. Example: address1 "1 Main
            // St" and city "Springfield" build "1 Main St, Springfield, ", which trims to "1 Main
            // St, Springfield". Trailing commas or spaces inside the last value itself are trimmed
            // too.
            return formatted.TrimEnd(' ', ',');
        }
    }
}
