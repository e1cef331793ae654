/*
 * Provides customer lookups by id, email, name, phone number or a general search type. Each lookup
 * has a synchronous method that forwards straight to the injected repository, and an Async twin
 * that runs that synchronous method through the TaskPool and reports back through callbacks. The
 * Async methods return at once. Their continuation runs on the synchronization context current at
 * the time of the call, where onSuccess gets the repository's result and onError gets either the
 * lookup's exception or one thrown by onSuccess.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelriVik.Mobile.POS.Core.Domain.Utils;
namespace MelriVik.Mobile.POS.Core.Domain.Customers
{
    public class CustomerService : ICustomerService
    {
        private ICustomerRepository iCustomerRepository;

        public CustomerService(ICustomerRepository iCustomerRepository)
        {
            this.iCustomerRepository = iCustomerRepository;
        }

        /// <summary>
        /// Must be called on a thread with a current SynchronizationContext, such as a UI thread.
        /// Otherwise TaskScheduler.FromCurrentSynchronizationContext throws
        /// InvalidOperationException after the lookup has already been handed to the TaskPool, so
        /// no callback runs.
        /// </summary>
        public void CustomerGetByIdAsync(string customerId, TaskPool taskPool, Action<Customer> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => CustomerGetById(customerId)).ContinueWith(
                            task =>
                            {
                                try
                                {
                                    // A faulted task carries an AggregateException wrapping the
                                    // repository's error. Rethrowing it sends that wrapper, not
                                    // the inner exception, to onError.
                                    if (task.Exception != null)
                                        throw task.Exception;

                                    // If onSuccess itself throws, the catch below passes that
                                    // exception to onError, so both callbacks can run for one
                                    // lookup.
                                    onSuccess(task.Result);
                                }
                                catch (Exception error)
                                {
                                    // An exception from onError is not caught here. The
                                    // continuation task returned by ContinueWith is discarded, so
                                    // nothing in this class observes it.
                                    onError(error);
                                }
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Whatever the repository returns, null included, reaches onSuccess unchanged in the Async
        /// form.
        /// </summary>
        public Customer CustomerGetById( string customerId)
        {
            return iCustomerRepository.CustomerGetByCustomerId(customerId);
        }

        /// <summary>
        /// Same callback pattern and context requirement as CustomerGetByIdAsync, applied to an
        /// email search.
        /// </summary>
        public void CustomerSearchByEmailAsync(string email, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => CustomerSearchByEmail(email)).ContinueWith(
                           task =>
                           {
                               try
                               {
                                   if (task.Exception != null)
                                       throw task.Exception;

                                   onSuccess(task.Result);
                               }
                               catch (Exception error)
                               {
                                   onError(error);
                               }
                           },
                           TaskScheduler.FromCurrentSynchronizationContext());
        }

        public List<Customer> CustomerSearchByEmail(string email)
        {
            return iCustomerRepository.CustomerSearchByEmail(email);
        }

        /// <summary>
        /// Same pattern as CustomerSearchByEmailAsync, searching by name.
        /// </summary>
        public void CustomerSearchByNameAsync(string name, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => CustomerSearchByName(name)).ContinueWith(
                           task =>
                           {
                               try
                               {
                                   if (task.Exception != null)
                                       throw task.Exception;

                                   onSuccess(task.Result);
                               }
                               catch (Exception error)
                               {
                                   onError(error);
                               }
                           },
                           TaskScheduler.FromCurrentSynchronizationContext());

        }

        public List<Customer> CustomerSearchByName(string name)
        {
            return iCustomerRepository.CustomerSearchByName(name);
        }

        /// <summary>
        /// Same pattern, searching by phone number.
        /// </summary>
        public void CustomerSearchByPhoneNumberAsync(string phoneNumber, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => CustomerSearchByPhoneNumber (phoneNumber)).ContinueWith(
                           task =>
                           {
                               try
                               {
                                   if (task.Exception != null)
                                       throw task.Exception;

                                   onSuccess(task.Result);
                               }
                               catch (Exception error)
                               {
                                   onError(error);
                               }
                           },
                           TaskScheduler.FromCurrentSynchronizationContext());

        }

        public List<Customer> CustomerSearchByPhoneNumber(string phoneNumber)
        {
            return iCustomerRepository.CustomerSearchByPhoneNumber(phoneNumber);
        }

        /// <summary>
        /// The row limit, 500 unless given, is captured along with the search type and string and
        /// passed through to the repository untouched.
        /// </summary>
        public void CustomerSearchAsync(CustomerSearchType searchType, string searchString, TaskPool taskPool, Action<List<Customer>> onSuccess, Action<Exception> onError, int maxNumberOfRowsReturned = 500)
        {
            taskPool.RunInSeparateThread(() => CustomerSearch(searchType, searchString, maxNumberOfRowsReturned)).ContinueWith(
                task =>
                {
                    try
                    {
                        if (task.Exception != null)
                            throw task.Exception;

                        onSuccess(task.Result);
                    }
                    catch (Exception error)
                    {
                        onError(error);
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Nothing is validated here. A null or empty search string and any row limit, zero or
        /// negative included, go to the repository as they are.
        /// </summary>
        public List<Customer> CustomerSearch(CustomerSearchType searchType, string searchString,  int maxNumberOfRowsReturned = 500)
        {
            return iCustomerRepository.CustomerSearch(searchType, searchString, maxNumberOfRowsReturned);
        }
    }
}
