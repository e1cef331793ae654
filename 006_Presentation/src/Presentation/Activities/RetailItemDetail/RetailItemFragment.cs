/*
 * Shows one item's details. The description, detail and chosen variant are filled straight from
 * the item. Price, stock per store and cross-sell items arrive through RetailItemModel callbacks
 * that fill their views later. Tapping a cross-sell item opens another RetailItemActivity for it,
 * so detail screens can stack one on another. If the id resolves to UnknownItem, the layout is
 * returned unfilled.
 */
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;

using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.RetailItemDetail
{
	/// <summary>
	/// An item's details from the back office: its price (in the open transaction, if there is one), its stock in the
	/// stores and the items sold with it (arguments RetailItemId and optionally RetailItemVariantId).
	/// </summary>
	public class RetailItemFragment : PosFragment
	{
		RetailItemModel itemModel;
		TerminalModel terminalModel;
		RetailItemStockAdapter stockAdapter;
		RetailItemCrossSellAdapter crossSellAdapter;

		public static RetailItemFragment NewInstance()
		{
			return new RetailItemFragment();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			itemModel = new RetailItemModel(Activity);
			terminalModel = new TerminalModel(Activity);

			var view = ViewUtils.Inflate(inflater, Resource.Layout.RetailItemLookupDetailScreen, null, true);

			var item = itemModel.GetRetailItemById(Arguments.GetString(BundleUtils.RetailItemId));
			if (item is UnknownItem)
				return view;

			// When no variant matches the argument, SelectedVariant is null and the variant line
			// below is hidden.
			var variantId = Arguments.GetString(BundleUtils.RetailItemVariantId, "");
			item.SelectedVariant = item.Variants.FirstOrDefault(x => x.Id == variantId);

			view.FindViewById<TextView>(Resource.Id.RetailItemLookupName).Text = item.Description;
			view.FindViewById<TextView>(Resource.Id.RetailItemLookupDetail).Text = item.Detail;
			var variant = view.FindViewById<TextView>(Resource.Id.RetailItemLookupVariant);
			variant.Text = item.SelectedVariant?.ToString();
			variant.Visibility = item.SelectedVariant == null ? ViewStates.Gone : ViewStates.Visible;

			var price = view.FindViewById<TextView>(Resource.Id.RetailItemLookupPricePerUnit);
			// The price callback formats the amount as money in the current store's currency,
			// rounded with the device's decimal format.
			var terminal = AppData.TerminalGetCurrent(Activity);
			itemModel.ItemPriceCheck(item, amount =>
			{
				price.Text = string.Format(GetString(Resource.String.RetailItemDetailPricePerUnit), new Money(amount, terminal.Store.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)));
			});

			stockAdapter = new RetailItemStockAdapter();
			SetUpList(view.FindViewById<RecyclerView>(Resource.Id.RetailItemStockList), stockAdapter);
			// Stock is requested for the same variant id read from the arguments, and each result
			// is matched with the terminal's store list.
			itemModel.RetailItemsInStockGet(item.Id, variantId, stock => stockAdapter.SetItems(stock, terminalModel.GetStores()));

			var crossSellTitle = view.FindViewById(Resource.Id.RetailItemCrossSell);
			crossSellAdapter = new RetailItemCrossSellAdapter(ShowItem);
			SetUpList(view.FindViewById<RecyclerView>(Resource.Id.RetailItemCrossSellItems), crossSellAdapter);
			itemModel.GetCrossSellItems(terminal.Store.Id, item.Id, items =>
			{
				// With zero cross-sell items the heading is hidden, so no empty section shows.
				crossSellTitle.Visibility = items.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
				crossSellAdapter.SetItems(items);
			});

			return view;
		}

		/// <summary>
		/// Shared by the stock and cross-sell lists: a vertical layout, the same small divider,
		/// then the adapter.
		/// </summary>
		void SetUpList(RecyclerView list, RecyclerView.Adapter adapter)
		{
			list.SetLayoutManager(new LinearLayoutManager(Activity));
			list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
			list.SetAdapter(adapter);
		}

		/// <summary>
		/// Only the item id is passed, so the screen that opens shows no selected variant.
		/// </summary>
		void ShowItem(RetailItem item)
		{
			var intent = new Intent();
			intent.SetClass(Activity, typeof(RetailItemActivity));
			intent.PutExtra(BundleUtils.RetailItemId, item.Id);
			StartActivity(intent);
		}
	}
}
