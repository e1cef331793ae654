/*
 * Maps one web-service customer contract onto a domain Customer, copying name, contact, tax and
 * receipt fields one to one and building the nested Currency and Address objects.
 * CustomerRepository creates one factory per search and calls BuildEntity once for each returned
 * contract.
 */
using MelriVik.Mobile.POS.Core.Domain.Addresses;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS
{
    class CustomerFactory
    {
        public CustomerFactory()
        {

        }

        public Customer BuildEntity(DordaVia.Contracts.Data.POS.Customer customerContract)
        {
            // The contract's AN value is the only constructor argument; every other field is set
            // afterwards through properties.
            Customer customer = new Customer(customerContract.AN);
            customer.Name = customerContract.Na;
            customer.IsBlocked = Convert.ToBoolean(customerContract.Bl);
            customer.Url = customerContract.URL;
            customer.Email = customerContract.Em;
            customer.InclTax = customerContract.IT;
            customer.TaxGroup = customerContract.TG;
            customer.ReceiptOption = customerContract.RO;
            customer.ReceiptEmail = customerContract.RE;
            customer.FirstName = customerContract.FN;
            customer.MiddleName = customerContract.MN;
            customer.LastName = customerContract.LN;
            customer.NamePrefix = customerContract.NP;
            customer.NameSuffix = customerContract.NS;

            // A Currency is built only for a non-empty Cur code; for null or "" this method leaves
            // Currency as the Customer constructor left it.
            if (!string.IsNullOrEmpty(customerContract.Cur))
                customer.Currency = new Currency(customerContract.Cur);

            // An Address is always attached, even when every address field in the contract is
            // null.
            customer.Address = new Address()
            {
                Address1 = customerContract.St,
                City = customerContract.Ci,
                StateProvinceRegion = customerContract.Sta,
                PostalCode = customerContract.ZC,
                Country = customerContract.Con,
                CellPhoneNumber = customerContract.cp,
                PhoneNumber = customerContract.PL
            };
            return customer;
        }
    }
}
