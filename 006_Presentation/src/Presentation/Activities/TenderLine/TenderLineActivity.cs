/*
 * Shows the open transaction's tender lines in a RecyclerView backed by TenderLineAdapter, which
 * gets this activity as its context. The list is refilled on each OnResume from the shared
 * AppData.Transaction, so lines changed elsewhere appear when the screen returns. The up arrow
 * acts as back.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Utils;

namespace Presentation.Activities.TenderLine
{
    /// <summary>
    /// The tender lines of the open transaction; a tender line not voided yet can be voided here.
    /// </summary>
    [Activity(Label = "@string/TenderLines", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class TenderLineActivity : PosActivity
    {
        TenderLineAdapter adapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            adapter = new TenderLineAdapter(this);
            var tenderLines = FindViewById<RecyclerView>(Resource.Id.TenderLineItems);
            tenderLines.SetLayoutManager(new LinearLayoutManager(this));
            tenderLines.SetAdapter(adapter);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.TenderLineScreen);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // With no open transaction, SetItems is not called and the adapter keeps what it held.
            if (AppData.Transaction != null)
            {
                adapter.SetItems(AppData.Transaction.TenderLines);
            }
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
    }
}
