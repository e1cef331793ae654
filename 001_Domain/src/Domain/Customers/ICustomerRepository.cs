/*
 * Customer search types and the data-access contract that CustomerService forwards every lookup
 * to.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Customers
{
    public enum CustomerSearchType
    {
        CustomerId,
        /// <summary>
        /// AccountNumber shares the value 0 with CustomerId, so the two cannot be told apart at run
        /// time and a switch may hold only one of them. PhoneNumber continues at 1.
        /// </summary>
        AccountNumber = CustomerId,
        PhoneNumber,
        Email,
        Name
    }

    public interface ICustomerRepository
    {
        Customer CustomerGetByCustomerId(string customerId);
        List<Customer> CustomerSearchByEmail(string email); 
        List<Customer> CustomerSearchByName(string name);
        List<Customer> CustomerSearchByPhoneNumber(string phoneNumber);
        List<Customer> CustomerSearch(CustomerSearchType searchType, string searchString, int maxNumberOfRowsReturned = 500);
    }
}
