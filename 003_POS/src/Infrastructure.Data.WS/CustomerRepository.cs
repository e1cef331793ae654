/*
 * Searches customers through the DordaViaServicePCL.POS web-service facade and turns each returned
 * contract into a domain Customer with CustomerFactory. The lookup by id and the email, name and
 * phone searches all funnel into CustomerSearch with a 500-row cap. CustomerSearch turns every
 * service or mapping failure into a UIException or a NetworkCommunicationException for the UI.
 */
using DordaVia.Contracts.Data;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Customers.SpecialCase;
using System;
using System.Collections.Generic;

using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService;
using DordaViaServicePCL;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS
{
    public class CustomerRepository : ICustomerRepository
    {
        public CustomerRepository()
        {
        }

        public Customer CustomerGetByCustomerId(string customerId)
        {
            // Starts from the UnknownCustomer special case, so callers get a non-null Customer
            // when nothing matches.
            Customer customer = new UnknownCustomer(customerId);

            // The id is searched as an account number; if the service returns several rows, only
            // the first is kept.
            List<Customer> customerList = CustomerSearch(CustomerSearchType.AccountNumber, customerId, 500);
            if (customerList != null && customerList.Count > 0)
            {
                customer = customerList[0];
            }
            return customer;
        }

        public List<Customer> CustomerSearchByEmail(string email)
        {
            return CustomerSearch(CustomerSearchType.Email, email, 500);
        }

        public List<Customer> CustomerSearchByName(string name)
        {
            return CustomerSearch(CustomerSearchType.Name, name, 500);
        }

        public List<Customer> CustomerSearchByPhoneNumber(string phoneNumber)
        {
            return CustomerSearch(CustomerSearchType.PhoneNumber, phoneNumber, 500);
        }

        /// <summary>
        /// Search customers
        /// </summary>
        /// <param name="searchType">Account number, email, name, phone number</param>
        /// <param name="searchString">Search text</param>
        /// <param name="maxNumberOfRowsReturned">Number of records returned</param>
        /// <returns>List of customers</returns>
        public List<Customer> CustomerSearch(CustomerSearchType searchType, string searchString, int maxNumberOfRowsReturned = 500)
        {
            List<Customer> customers;

            try
            {
                // A new facade is created for each search; the repository keeps no connection or
                // state between calls.
                List<DordaVia.Contracts.Data.POS.Customer> customerContractList = new DordaViaServicePCL.POS().CustomerSearch(searchType, searchString, maxNumberOfRowsReturned);

                // A null or empty contract list yields an empty list, so a successful
                // CustomerSearch never returns null.
                if (customerContractList != null && customerContractList.Count > 0)
                {
                    CustomerFactory customerFactory = new CustomerFactory();
                    customers = new List<Customer>();
                    foreach (DordaVia.Contracts.Data.POS.Customer customerContract in customerContractList)
                    {
                        customers.Add(customerFactory.BuildEntity(customerContract));
                    }
                }
                else
                {
                    customers = new List<Customer>();
                }
            }

            catch (DordaViaException exc)
            {
                Exception newException;
                // Only NetworkError is singled out: it becomes a NetworkCommunicationException
                // with NotConnectedToTheNetwork. UnknownError and every other status become a
                // UIException with SearchFailed, and both keep the original as the inner
                // exception.
                switch (exc.StatusCode)
                {
                    case DordaVia.Contracts.Data.StatusCode.UnknownError:
                        newException = new UIException(UIErrorMsgCode.SearchFailed, exc);
                        break;

                    case DordaVia.Contracts.Data.StatusCode.NetworkError:
                        newException = new NetworkCommunicationException(UIErrorMsgCode.NotConnectedToTheNetwork, exc);
                        break;

                    default:
                        newException = new UIException(UIErrorMsgCode.SearchFailed, exc);
                        break;
                }

                // An exception thrown inside a catch clause is not caught by the sibling catch
                // (Exception) below, so the network case reaches the caller with its own type.
                throw newException;
            }

            catch (Exception exc)
            {
                // Any other failure, including one raised while mapping contracts, is wrapped as a
                // SearchFailed UIException.
                throw new UIException(UIErrorMsgCode.SearchFailed, exc);
            }

            return customers;
        }
    }
}
