/*
 * The contract for looking up customers by account number, email, name or phone number, or by a
 * chosen search type, each in a blocking form and in a callback form run through a TaskPool.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Customers
{
    public interface ICustomerService
    {
        Customer CustomerGetById(string customerId);
        List<Customer> CustomerSearchByEmail(string email);
        List<Customer> CustomerSearchByName(string name);
        List<Customer> CustomerSearchByPhoneNumber(string phoneNumber);
        /// <summary>
        /// maxNumberOfRowsReturned defaults to 500 when the caller leaves it out.
        /// </summary>
        List<Customer> CustomerSearch(CustomerSearchType searchType, string searchString, int maxNumberOfRowsReturned = 500);

        /// <summary>
        /// The async forms return nothing and hand their result to onSuccess or their exception to
        /// onError.
        /// </summary>
        void CustomerGetByIdAsync(string customerId, TaskPool taskPool, Action<Customer> onSuccess, Action<Exception> onError);
        void CustomerSearchByEmailAsync(string email, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError);
        void CustomerSearchByNameAsync(string name, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError);
        void CustomerSearchByPhoneNumberAsync(string phoneNumber, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError);
        void CustomerSearchAsync(CustomerSearchType searchType, string searchString, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError, int maxNumberOfRowsReturned = 500);
    }
}
