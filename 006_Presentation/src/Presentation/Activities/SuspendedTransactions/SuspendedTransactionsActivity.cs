/*
 * Lists suspended transactions in a RecyclerView and recalls the one tapped. OnCreate wires a
 * SuspendedTransactionAdapter whose item callback is Recall. OnResume asks TransactionModel for
 * the suspended transactions of the current terminal's store and hands them to adapter.SetItems,
 * so the list is fetched again each time the screen comes back. Recall passes the picked Id to
 * TransactionModel and, in that call's callback, opens RetailPosActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;

namespace Presentation.Activities.SuspendedTransactions
{
    /// <summary>
    /// The transactions suspended in the back office for the store; the one picked is recalled into the basket and
    /// the sales screen opened with it.
    /// </summary>
    [Activity(Label = "@string/SuspendedTransactionsTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SuspendedTransactionsActivity : PosActivity
    {
        TransactionModel transactionModel;
        SuspendedTransactionAdapter adapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            transactionModel = new TransactionModel(this);
            adapter = new SuspendedTransactionAdapter(Recall);
            var suspendedTransactions = FindViewById<RecyclerView>(Resource.Id.SuspendedTransactionsList);
            suspendedTransactions.SetLayoutManager(new LinearLayoutManager(this));
            suspendedTransactions.SetAdapter(adapter);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.SuspendedTransactionsScreen);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The third argument is an empty action, so whatever case TransactionModel calls it
            // for leaves the list as it was.
            transactionModel.GetAllSuspendedTransactions(AppData.TerminalGetCurrent(this).Store.Id, adapter.SetItems, () => { });
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        void Recall(SuspendedTransaction suspendedTransaction)
        {
            // Nothing changes on screen until this callback runs. Finish then removes the list
            // from the back stack, so back from the sales screen does not return here.
            transactionModel.GetSavedRetailTransactionRemotely(suspendedTransaction.Id, () =>
            {
                var intent = new Intent();
                intent.SetClass(this, typeof(RetailPosActivity));
                StartActivity(intent);
                Finish();
            });
        }
    }
}
