/*
 * Keeps the basket screen in step with AppData.Transaction. It creates the retail transaction and
 * lists its sale lines. While the screen is resumed, it listens for broadcasts that the
 * transaction changed, then redraws and asks for a remote calculation. Items come in from a code
 * typed or scanned, from the search or PLU screens, or from RetailItemAdder's unit of measure
 * result. Tapping a line opens a dialog whose buttons change the line directly or through
 * NumpadActivity, and the numpad value comes back in OnActivityResult.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyOrCustomer;
using Presentation.Activities.Numpad;
using Presentation.Activities.PluMenu;
using Presentation.Activities.RetailItemDetail;
using Presentation.Activities.RetailItemSearch;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;

using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Presentation.Activities.RetailPos
{
	/// <summary>
	/// The basket: its sale lines (newest first) and totals. A barcode or item id typed or scanned is added;
	/// tapping a line offers its actions. After each change the back office calculates the transaction.
	/// </summary>
	public class RetailPosFragment : PosFragment, IBroadcastObserver, IRefreshListener, TextView.IOnEditorActionListener, View.IOnClickListener
	{
		/// <summary>
		/// These are the request codes for the numpad results. They must differ from each other and
		/// from RetailItemAdder.SelectUnitOfMeasureRequest, which OnActivityResult checks first.
		/// </summary>
		const int LineQtyResult = 10;
		const int LinePriceResult = 11;
		const int LineDiscountPercentResult = 12;
		const int LineDiscountAmountResult = 13;

		RecyclerView list;
		EditText barcode;
		RetailPosAdapter adapter;
		TransactionModel transactionModel;
		RetailItemModel itemModel;

		/// <summary>
		/// Set through ShowIndicator; while it is true, Calculate requests nothing, so a second
		/// calculation does not start over a running one.
		/// </summary>
		bool calculating;
		/// <summary>
		/// This is the line whose dialog was opened last. Numpad results that arrive later are
		/// applied to it, so it must still point at that line when they come back.
		/// </summary>
		SaleLine selectedLine;
		Dialog lineDialog;

		public static RetailPosFragment NewInstance()
		{
			return new RetailPosFragment();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			HasOptionsMenu = true;

			transactionModel = new TransactionModel(Activity, this);
			itemModel = new RetailItemModel(Activity);
			transactionModel.CreateRetailTransaction();

			var view = ViewUtils.Inflate(inflater, Resource.Layout.RetailPosScreen, null, true);

			barcode = view.FindViewById<EditText>(Resource.Id.RetailPosBarcode);
			barcode.SetOnEditorActionListener(this);

			adapter = new RetailPosAdapter(Activity, LineClicked, ContactClicked);
			list = view.FindViewById<RecyclerView>(Resource.Id.RetailPosList);
			list.SetLayoutManager(new LinearLayoutManager(Activity));
			list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.divider_height_regular)));
			list.SetAdapter(adapter);

			// The totals fragment is added only on first creation; after a recreation the child
			// fragment manager restores it.
			if (savedInstanceState == null)
			{
				var transaction = ChildFragmentManager.BeginTransaction();
				transaction.Replace(Resource.Id.RetailPosTotal, PosTotalFragment.NewInstance());
				transaction.Commit();
			}

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			(Activity as PosActivity).AddObserver(this);
			transactionModel.CreateRetailTransaction();
			adapter.NotifyDataSetChanged();
			Calculate();
		}

		public override void OnPause()
		{
			(Activity as PosActivity).RemoveObserver(this);

			base.OnPause();
		}

		public void BroadcastReceived(Intent intent)
		{
			switch (intent.Action)
			{
				case Constants.IntentActionTransactionUpdated:
				case Constants.IntentActionRetailItemAddedToTransaction:
					// Calculate reads AppData.Transaction without a null check, so both the redraw
					// and the calculation are skipped when there is no transaction.
					if (AppData.Transaction != null)
					{
						adapter.NotifyDataSetChanged();
						Calculate();
					}
					break;
			}
		}

		public void ShowIndicator(bool show)
		{
			calculating = show;
		}

		void Calculate()
		{
			// A calculation is requested only when all three hold: no indicator is showing, the
			// transaction is marked dirty, and it has at least one sale line. An empty basket is
			// never sent.
			if (!calculating && AppData.Transaction.IsDirty && AppData.Transaction.NumberOfSaleLines > 0)
			{
				transactionModel.CalculateRetailTransactionRemotely();
			}
		}

		public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
		{
			// The field is emptied before the item is added so the next code can be typed at once.
			// A blank entry is ignored, but the action still counts as handled.
			var code = barcode.Text.Trim();
			barcode.Text = "";
			if (code.Length > 0)
			{
				AddItem(code);
			}
			return true;
		}

		async void AddItem(string code)
		{
			// A code that matches no item id is treated as a barcode; otherwise it goes through
			// RetailItemAdder, which may ask for a unit of measure.
			if (itemModel.GetRetailItemById(code) is UnknownItem)
			{
				await itemModel.AddItemToTransactionByItemBarcode(code);
			}
			else
			{
				RetailItemAdder.Add(this, code);
			}
		}

		async void ScanBarcode()
		{
			var options = new ZXing.Mobile.MobileBarcodeScanningOptions();
			options.PossibleFormats = CameraBarcodeScannerUtils.GetSupportedBarcodeFormats();
			ZXing.Mobile.MobileBarcodeScanner.Initialize(Activity.Application);
			var scanner = new ZXing.Mobile.MobileBarcodeScanner();
			var result = await scanner.Scan(options);

			if (result != null && !string.IsNullOrEmpty(result.Text))
			{
				AddItem(result.Text);
			}
		}

		/// <summary>
		/// Starts the screen through RetailPosActivity's own StartActivity, so the host must be
		/// that activity; a missing intent becomes an empty one.
		/// </summary>
		void ShowScreen(System.Type classType, Intent intent = null)
		{
			(Activity as RetailPosActivity).StartActivity(this, intent ?? new Intent(), classType);
		}

		void ContactClicked()
		{
			ShowScreen(typeof(LoyaltyOrCustomerActivity));
		}

		void LineClicked(int position)
		{
			// The tapped position is passed straight to GetSaleLine, so adapter positions and
			// sale-line indexes must agree.
			selectedLine = AppData.Transaction.GetSaleLine(position);

			var view = ViewUtils.Inflate(LayoutInflater.From(Activity), Resource.Layout.RetailItemDetailScreen, null, true);
			view.FindViewById<TextView>(Resource.Id.RetailItemVoid).SetText(selectedLine.Voided ? Resource.String.RetailItemDetailUnvoid : Resource.String.RetailItemDetailVoid);
			foreach (var id in new[] { Resource.Id.RetailItemIncreaseQty, Resource.Id.RetailItemDecreaseQty, Resource.Id.RetailItemQty, Resource.Id.RetailItemPrice,
				Resource.Id.RetailItemDiscount, Resource.Id.RetailItemDiscountAmount, Resource.Id.RetailItemVoid, Resource.Id.RetailItemDetail })
			{
				view.FindViewById(id).SetOnClickListener(this);
			}

			var builder = new AlertDialog.Builder(Activity);
			builder.SetTitle(selectedLine.Item.Description);
			builder.SetView(view);
			builder.SetNegativeButton(Resource.String.cancel, delegate {});
			lineDialog = builder.Show();
		}

		public void OnClick(View v)
		{
			// Every button closes the dialog first. The numpad buttons leave selectedLine set so
			// OnActivityResult can use it.
			lineDialog.Dismiss();

			switch (v.Id)
			{
				case Resource.Id.RetailItemIncreaseQty:
					transactionModel.IncreaseSaleLineQty(selectedLine);
					break;
				case Resource.Id.RetailItemDecreaseQty:
					transactionModel.DecreaseSaleLineQty(selectedLine);
					break;
				case Resource.Id.RetailItemQty:
					// Only the quantity numpad starts with the line's current value; the price and
					// discount numpads start empty.
					ShowNumpad(LineQtyResult, NumpadActivity.NumpadMode.Quantity, Resource.String.RetailItemDetailOverrideQty, Resource.String.RetailItemDetailEnterNewQty, selectedLine.Quantity.ToString());
					break;
				case Resource.Id.RetailItemPrice:
					ShowNumpad(LinePriceResult, NumpadActivity.NumpadMode.Money, Resource.String.RetailItemDetailOverridePrice, Resource.String.RetailItemDetailEnterNewPrice, null);
					break;
				case Resource.Id.RetailItemDiscount:
					ShowNumpad(LineDiscountPercentResult, NumpadActivity.NumpadMode.Percentage, Resource.String.RetailItemDetailLineDiscountPercentige, Resource.String.RetailItemDetailEnterDiscountPercentige, null);
					break;
				case Resource.Id.RetailItemDiscountAmount:
					ShowNumpad(LineDiscountAmountResult, NumpadActivity.NumpadMode.Money, Resource.String.RetailItemDetailLineDiscountAmount, Resource.String.RetailItemDetailEnterDiscountAmount, null);
					break;
				case Resource.Id.RetailItemVoid:
					transactionModel.VoidSaleLine(selectedLine);
					break;
				case Resource.Id.RetailItemDetail:
					var intent = new Intent();
					intent.PutExtra(BundleUtils.RetailItemId, selectedLine.Item.Id);
					// Only a RetailItem line can carry a selected variant; for any other item type
					// the variant extra is left out.
					var variant = (selectedLine.Item as RetailItem)?.SelectedVariant;
					if (variant != null)
						intent.PutExtra(BundleUtils.RetailItemVariantId, variant.Id);
					ShowScreen(typeof(RetailItemActivity), intent);
					break;
			}
		}

		void ShowNumpad(int requestCode, NumpadActivity.NumpadMode mode, int title, int prompt, string defaultAmount)
		{
			var intent = new Intent();
			intent.SetClass(Activity, typeof(NumpadActivity));
			if (defaultAmount != null)
				intent.PutExtra(BundleUtils.NumpadDefaultAmount, defaultAmount);
			intent.PutExtra(BundleUtils.NumpadMode, (int)mode);
			intent.PutExtra(BundleUtils.NumpadTitle, Resources.GetString(title));
			intent.PutExtra(BundleUtils.NumpadPrompt, Resources.GetString(prompt));
			StartActivityForResult(intent, requestCode);
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// A unit of measure result is handled by RetailItemAdder and ends here, as does any
			// result that is not Ok. The numpad text is then parsed with the current culture, and
			// text that does not parse is dropped.
			if (RetailItemAdder.OnActivityResult(this, requestCode, resultCode, data) || resultCode != (int)Result.Ok)
				return;

			decimal value;
			if (!decimal.TryParse(data.Extras.GetString(BundleUtils.NumpadResult), out value))
				return;

			// The same decimal is passed whatever the numpad mode, so its meaning depends on which
			// model method the request code picks.
			switch (requestCode)
			{
				case LineQtyResult:
					transactionModel.OverrideSaleLineQty(selectedLine, value);
					break;
				case LinePriceResult:
					transactionModel.OverrideSaleLinePrice(selectedLine, value);
					break;
				case LineDiscountPercentResult:
					transactionModel.LineDiscountPercentage(selectedLine, value);
					break;
				case LineDiscountAmountResult:
					transactionModel.LineDiscountAmount(selectedLine, value);
					break;
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			base.OnCreateOptionsMenu(menu, inflater);

			inflater.Inflate(Resource.Menu.RetailPosMenu, menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				// The scan, search, PLU menu and contact items return true to mark the selection
				// as handled; any other item goes to the base class.
				case Resource.Id.MenuViewScanBarcode:
					ScanBarcode();
					return true;
				case Resource.Id.MenuViewSearch:
					ShowScreen(typeof(RetailItemSearchActivity));
					return true;
				case Resource.Id.MenuViewPluMenu:
					ShowScreen(typeof(PluMenuActivity));
					return true;
				case Resource.Id.MenuViewContact:
					ContactClicked();
					return true;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}
	}
}
