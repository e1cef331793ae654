/*
 * Searches customers through CustomerModel using the search view's text and the type chosen in a
 * spinner, and lists the results. Picking a result adds that customer to the current transaction,
 * first creating a retail transaction when none exists; the clear button removes the transaction's
 * customer. Close then either finishes a hosting LoyaltyOrCustomerActivity or, in any other host,
 * keeps the screen and only updates the clear button. The spinner's positions and
 * availableCustomerSearchTypes are parallel lists, so a selected index picks the matching search
 * type.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    /// <summary>
    /// Finds customers by name, e-mail, phone or customer id; the one picked is added to the transaction. A customer
    /// already on the transaction can be cleared from it.
    /// </summary>
    public class CustomerSearchFragment : PosFragment, SearchView.IOnQueryTextListener, View.IOnClickListener
    {
        private CustomerModel customerModel;
        private TransactionModel transactionModel;
        private CustomerSearchAdapter adapter;
        /// <summary>
        /// Must stay in the same order as customerSearchTypeNames, because the spinner position is
        /// used to index this list.
        /// </summary>
        private List<CustomerSearchType> availableCustomerSearchTypes;

        private SearchView searchKey;
        private Spinner searchType;
        private View clearFromTransaction;

        public static CustomerSearchFragment NewInstance()
        {
            return new CustomerSearchFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            customerModel = new CustomerModel(Activity);
            transactionModel = new TransactionModel(Activity, null);
            adapter = new CustomerSearchAdapter(customer =>
            {
                // AddCustomerToTransaction needs a transaction to attach to, so one is created
                // when none is open.
                if (AppData.Transaction == null)
                {
                    transactionModel.CreateRetailTransaction();
                }
                transactionModel.AddCustomerToTransaction(customer);
                Close();
            });

            View view = ViewUtils.Inflate(inflater, Resource.Layout.CustomerSearchScreen, null, true);

            RecyclerView list = view.FindViewById<RecyclerView>(Resource.Id.CustomerSearchList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
            list.HasFixedSize = true;
            list.SetAdapter(adapter);

            searchKey = view.FindViewById<SearchView>(Resource.Id.CustomerSearchView);
            searchKey.SetIconifiedByDefault(false);
            searchKey.SetOnQueryTextListener(this);

            availableCustomerSearchTypes = new List<CustomerSearchType>()
            {
                CustomerSearchType.Name,
                CustomerSearchType.Email,
                CustomerSearchType.PhoneNumber,
                CustomerSearchType.CustomerId
            };
            List<string> customerSearchTypeNames = new List<string>()
            {
                GetString(Resource.String.CustomerSearchName),
                GetString(Resource.String.CustomerSearchEmail),
                GetString(Resource.String.CustomerSearchPhone),
                GetString(Resource.String.CustomerSearchCustomerId)
            };
            searchType = view.FindViewById<Spinner>(Resource.Id.CustomerSearchType);
            ArrayAdapter<string> searchTypeAdapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, customerSearchTypeNames);
            searchTypeAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            searchType.Adapter = searchTypeAdapter;
            // Starts on Name, index 0 of the parallel lists.
            searchType.SetSelection(availableCustomerSearchTypes.IndexOf(CustomerSearchType.Name));

            clearFromTransaction = view.FindViewById(Resource.Id.CustomerClearFromTransaction);
            clearFromTransaction.SetOnClickListener(this);
            // Shown only when an open transaction already has a customer.
            clearFromTransaction.Visibility = AppData.Transaction != null && AppData.Transaction.Customer != null ? ViewStates.Visible : ViewStates.Gone;

            return view;
        }

        public bool OnQueryTextChange(string newText)
        {
            // Returning false leaves typing to the SearchView's default handling; searching
            // happens only on submit.
            return false;
        }

        public bool OnQueryTextSubmit(string query)
        {
            // Focus is dropped from the field before searching, so it no longer takes typing while
            // results load.
            searchKey.ClearFocus();
            // Example: with the spinner at position 2, the search runs by PhoneNumber. The results
            // replace the adapter's current items.
            customerModel.CustomerSearch(searchKey.Query, availableCustomerSearchTypes[searchType.SelectedItemPosition], customers =>
            {
                adapter.SetItems(customers);
            });
            // Returning false lets the SearchView also run its default submit handling.
            return false;
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                // After the customer is removed, Close either ends the host activity or hides this
                // button again.
                case Resource.Id.CustomerClearFromTransaction:
                    transactionModel.RemoveCustomerFromTransaction();
                    Close();
                    break;
            }
        }

        private void Close()
        {
            if (Activity is LoyaltyOrCustomerActivity)
            {
                Activity.Finish();
            }
            else
            {
                // AppData.Transaction is not null-checked here. Both paths into Close run with a
                // transaction: picking a result creates one when needed, and the clear button is
                // only shown when one exists.
                clearFromTransaction.Visibility = AppData.Transaction.Customer != null ? ViewStates.Visible : ViewStates.Gone;
            }
        }
    }
}
