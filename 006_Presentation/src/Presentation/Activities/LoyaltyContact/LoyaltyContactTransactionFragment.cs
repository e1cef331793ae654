/*
 * Shows a loyalty contact's past transactions in a list and opens a tapped one in
 * LoyaltyContactTransactionDetailActivity. The contact is kept in a field, with its card id copied
 * to the arguments so a recreated fragment can reload it through LoyaltyContactModel. Tapping a
 * row serializes the TransactionForStaticDisplay to JSON off the UI thread behind a progress
 * dialog. The JSON string is then passed to the detail activity as an intent extra.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using System;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyContactTransactionDetail;
using Presentation.Adapters;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using System.Threading.Tasks;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactTransactionFragment : PosFragment
    {
        private MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact loyaltyContact;

        public static LoyaltyContactTransactionFragment NewInstance(MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact contact)
        {
            var fragment = new LoyaltyContactTransactionFragment()
            {
                loyaltyContact = contact,
                Arguments = new Bundle()
            };
            fragment.Arguments.PutString(BundleUtils.LoyaltyContactCardId, contact.CardId);
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContact_Transaction_Fragment, null, true);
            LoyaltyContactTransactionAdapter adapter = 
            new LoyaltyContactTransactionAdapter(async transactionForDisplay => 
            {
                PosProgressDialog dialog = new PosProgressDialog(Activity);
                dialog.SetMessage(Resources.GetString(Resource.String.ProgressViewDataLoading));
                dialog.Show();

                GenericJsonConverter<TransactionForStaticDisplay> jsonConverter = new GenericJsonConverter<TransactionForStaticDisplay>();
                // Initialized so the variable is definitely assigned before the closure writes it.
                string transactionJson = string.Empty;
                await Task.Run(() => {
                    transactionJson = jsonConverter.SerializeItem(transactionForDisplay);
                });

                dialog.Dismiss();

                Intent i = new Intent();
                i.SetClass(Activity, typeof(LoyaltyContactTransactionDetailActivity));
                // The detail screen receives the transaction as a JSON string under the
                // LoyaltyContactTransaction key.
                i.PutExtra(BundleUtils.LoyaltyContactTransaction, transactionJson);
                StartActivity(i);
            });
            // The adapter is filled either now or later from the lookup callback. That lookup's
            // failure callback does nothing, so the list then stays empty.
            if (loyaltyContact != null)
            {
                adapter.SetItems(loyaltyContact.Transactions);
            }
            else
            {
                // Recreated by the system: the contact is read again by its card.
                new LoyaltyContactModel(Activity).GetLoyaltyContactByCardId(Arguments.GetString(BundleUtils.LoyaltyContactCardId), contact => adapter.SetItems(contact.Transactions), () => { });
            }

            RecyclerView list = view.FindViewById<RecyclerView>(Resource.Id.loyaltyContactTransactionFragmentList);
            list.HasFixedSize = true;
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
            list.SetAdapter(adapter);

            return view;
        }
    }
}
