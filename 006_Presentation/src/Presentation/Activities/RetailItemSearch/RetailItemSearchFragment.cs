/*
 * Runs an item search. A query goes to RetailItemModel only when submitted, and the results fill a
 * list. The mode decides what a chosen item does. In ItemLookup mode it opens the item's details
 * in RetailItemActivity. In ItemSearch mode it goes to RetailItemAdder, and the phone activity is
 * finished once the item is added, either at once or after the unit of measure comes back through
 * OnActivityResult. Only ItemLookup shows the barcode scan menu, and a scanned match goes through
 * the same choice.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;

using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;

using Presentation.Activities.Base;
using Presentation.Activities.RetailItemDetail;
using Presentation.Activities.RetailPos;
using Presentation.Adapters;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.RetailItemSearch
{
	/// <summary>
	/// Searches the items by description or id. In ItemSearch mode the item chosen is added to the basket;
	/// in ItemLookup mode its details are shown, and an item can also be found by scanning its barcode.
	/// </summary>
	public class RetailItemSearchFragment : PosFragment, SearchView.IOnQueryTextListener
	{
		/// <summary>
		/// The mode travels as its int value in the SearchMode argument; ItemSearch is 0 and is the
		/// default when none is given.
		/// </summary>
		public enum RetailItemSearchMode
		{
			ItemSearch, ItemLookup
		}

		RetailItemSearchMode mode;
		SearchView searchView;
		RetailItemSearchAdapter adapter;
		RetailItemModel itemModel;

		public static RetailItemSearchFragment NewInstance(RetailItemSearchMode mode)
		{
			var fragment = new RetailItemSearchFragment() { mode = mode, Arguments = new Bundle() };
			fragment.Arguments.PutInt(BundleUtils.SearchMode, (int)mode);
			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The mode is kept in the arguments (extra SearchMode) for when the system recreates the fragment.
			if (Arguments != null)
				mode = (RetailItemSearchMode)Arguments.GetInt(BundleUtils.SearchMode, (int)mode);

			// HasOptionsMenu decides whether OnCreateOptionsMenu below is called at all, so the
			// scan button appears only in lookup mode.
			HasOptionsMenu = mode == RetailItemSearchMode.ItemLookup;

			itemModel = new RetailItemModel(Activity);

			var view = ViewUtils.Inflate(inflater, Resource.Layout.RetailItemSearchScreen, null, true);

			searchView = view.FindViewById<SearchView>(Resource.Id.RetailItemSearchView);
			searchView.SetIconifiedByDefault(false);
			searchView.SetOnQueryTextListener(this);

			adapter = new RetailItemSearchAdapter(Activity, ItemChosen);
			var items = view.FindViewById<RecyclerView>(Resource.Id.RetailItemSearchItems);
			items.SetLayoutManager(new LinearLayoutManager(Activity));
			items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
			// HasFixedSize tells the list that its own size does not change with the adapter's
			// contents, so it can skip a relayout when the data updates.
			items.HasFixedSize = true;
			items.SetAdapter(adapter);

			return view;
		}

		/// <summary>
		/// Typing alone starts no search; returning false leaves the default handling in place.
		/// </summary>
		public bool OnQueryTextChange(string newText)
		{
			return false;
		}

		public bool OnQueryTextSubmit(string query)
		{
			// Focus leaves the search field before the search is sent; returning false keeps the
			// SearchView's default submit handling.
			searchView.ClearFocus();
			itemModel.RetailItemSearch(query, items => adapter.SetItems(items));

			return false;
		}

		void ItemChosen(RetailItem item)
		{
			if (mode == RetailItemSearchMode.ItemLookup)
			{
				var intent = new Intent();
				intent.SetClass(Activity, typeof(RetailItemActivity));
				intent.PutExtra(BundleUtils.RetailItemId, item.Id);
				// The variant extra is added only when the item has a selected variant, and
				// RetailItemFragment then shows that variant.
				if (item.SelectedVariant != null)
					intent.PutExtra(BundleUtils.RetailItemVariantId, item.SelectedVariant.Id);
				StartActivity(intent);
			}
			else if (RetailItemAdder.Add(this, item.Id))
			{
				Close();
			}
		}

		void Close()
		{
			if (Activity is RetailItemSearchActivity)
				Activity.Finish();
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (RetailItemAdder.OnActivityResult(this, requestCode, resultCode, data))
				Close();
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);

			inflater.Inflate(Resource.Menu.scanBarcodeButtonMenu, menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.menu_scan_barcode)
			{
				ScanBarcode();
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// Opens the camera scanner limited to the supported formats. A cancelled or empty scan, a
		/// null lookup or an UnknownItem does nothing.
		/// </summary>
		async void ScanBarcode()
		{
			var options = new ZXing.Mobile.MobileBarcodeScanningOptions();
			options.PossibleFormats = CameraBarcodeScannerUtils.GetSupportedBarcodeFormats();
			ZXing.Mobile.MobileBarcodeScanner.Initialize(Activity.Application);
			var scanner = new ZXing.Mobile.MobileBarcodeScanner();
			var result = await scanner.Scan(options);

			if (result != null && !string.IsNullOrEmpty(result.Text))
			{
				var lookup = await itemModel.GetRetailItemByBarcode(result.Text);
				if (lookup != null && !(lookup.RetailItem is UnknownItem))
				{
					ItemChosen(lookup.RetailItem);
				}
			}
		}
	}
}
