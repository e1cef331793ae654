/*
 * Wraps customer search and lookup by id for screens. Each call shows a progress dialog, starts
 * the CustomerService's asynchronous operation on AppData.TaskPool, and dismisses the dialog in
 * both the success and failure callback. Results go to the caller's onSuccess; failures are handed
 * to the inherited HandleUIException, so callers receive no error callback.
 */
using System;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS;
using System.Collections.Generic;
using Presentation.Dialogs;
using Presentation.Utils;

namespace Presentation.Models
{
    public class CustomerModel : BaseModel
    {
        ICustomerService service;
        public CustomerModel(Context context) : base(context)
        {
            service = new CustomerService(new CustomerRepository());
        }
        /// <summary>
        /// The service takes the search type before the search string, the reverse of this method's
        /// parameters. The trailing 500 is passed through unchanged.
        /// </summary>
        public void CustomerSearch(string searchString, CustomerSearchType searchType, Action<List<Customer>> onSuccess)
        {
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.progress_customer_get_multiple));
            dialog.Show();
            service.CustomerSearchAsync(searchType, searchString, AppData.TaskPool,
                list =>
                {
                    dialog.Dismiss();
                    onSuccess(list);
                },
                exception =>
                {
                    dialog.Dismiss();
                    HandleUIException(exception);
                }, 500);
        }

        public void CustomerGetById(string customerId, Action<Customer> onSuccess)
        {
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.progress_customer_get_one));
            dialog.Show();
            service.CustomerGetByIdAsync(customerId, AppData.TaskPool,
                customer =>
                {
                    dialog.Dismiss();
                    onSuccess(customer);
                },
                exception =>
                {
                    dialog.Dismiss();
                    HandleUIException(exception);

                });
        }
    }
}
