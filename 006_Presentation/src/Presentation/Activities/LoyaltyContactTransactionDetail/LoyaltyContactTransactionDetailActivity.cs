/*
 * Reads one transaction from the intent's JSON extra and shows it in a RecyclerView on its own
 * layout instead of the base content frame; the action bar's up arrow acts like Back.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.LoyaltyContactTransactionDetail
{
    /// <summary>
    /// One past transaction of a loyalty contact, passed as JSON in the extra LoyaltyContactTransaction: its lines and totals.
    /// </summary>
    [Activity(Label = "@string/LoyaltyContactTransactionDetailTitle", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LoyaltyContactTransactionDetailActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // base.OnCreate calls the SetContentView override below, which is why the list can be
            // found by id further down.
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            GenericJsonConverter<TransactionForStaticDisplay> jsonConverter = new GenericJsonConverter<TransactionForStaticDisplay>();
            // The extra is read once per creation. Because orientation and screen-size changes are
            // declared as handled, rotating the screen does not recreate the activity or read it
            // again.
            TransactionForStaticDisplay transaction = jsonConverter.DeserializeItem(Intent.GetStringExtra(BundleUtils.LoyaltyContactTransaction));

            LoyaltyContactTransactionDetailAdapter adapter = new LoyaltyContactTransactionDetailAdapter(this);
            // The adapter receives the whole transaction and builds its rows from it.
            adapter.SetItems(transaction);

            RecyclerView list = FindViewById<RecyclerView>(Resource.Id.LoyaltyContactTransactionDetailList);
            list.HasFixedSize = true;
            list.SetLayoutManager(new LinearLayoutManager(this));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
            list.SetAdapter(adapter);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.LoyaltyContactTransactionDetailScreen);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Up runs the same code as Back, returning to whichever screen started this one.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
