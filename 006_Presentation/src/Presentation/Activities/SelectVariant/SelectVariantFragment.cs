/*
 * Lists the variants of one retail item and acts on the one chosen. The mode comes from the
 * arguments and defaults to AddToBasket. In AddToBasket mode the item, variant and quantity go
 * straight into the transaction through TransactionModel, and the screen finishes without a
 * result. In ReturnVariantId mode the item id and variant id are returned as an Ok result.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;

using DordaVia.Common.Util;

using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions;

using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.SelectVariant
{
	public class SelectVariantFragment : PosFragment
	{
		public enum SelectVariantMode
		{
			AddToBasket, ReturnVariantId
		}

		RecyclerView items;
		SelectVariantAdapter adapter;
		RetailItemModel itemModel;
		TransactionModel transactionModel;

		SelectVariantMode mode;

		public override Color TabletBackgroundColor => new Color(ContextCompat.GetColor(Activity, Resource.Color.backgroundgray));

		public static SelectVariantFragment NewInstance()
		{
			return new SelectVariantFragment();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var itemId = Arguments.GetString(BundleUtils.RetailItemId);
			// Bundle.GetInt yields 0 when the quantity key is absent, so a missing quantity adds
			// zero units.
			var qty = Arguments.GetInt(BundleUtils.RetailItemQty);

			// The mode is read only when the key is present, so callers that omit it get
			// AddToBasket.
			if (Arguments.ContainsKey(BundleUtils.VariantMode))
				mode = (SelectVariantMode)Arguments.GetInt(BundleUtils.VariantMode);
			else
				mode = SelectVariantMode.AddToBasket;

			itemModel = new RetailItemModel(Activity);
			transactionModel = new TransactionModel (Activity);

			var view = ViewUtils.Inflate(inflater, Resource.Layout.select_variant_fragment, null, true); 

			items = view.FindViewById<RecyclerView>(Resource.Id.select_variant_fragment_items);

			adapter = new SelectVariantAdapter(variant => 
				{
					if (mode == SelectVariantMode.AddToBasket)
					{
						// Only the id is set on the new RetailItem passed to
						// AddItemToRetailTransaction.
						transactionModel.AddItemToRetailTransaction (new RetailItem(itemId), variant, qty);

						Activity.Finish();
					}
					else
					{
						// Respond with variant id
						var intent = new Intent();
						intent.PutExtra(BundleUtils.RetailItemId, itemId);
						intent.PutExtra(BundleUtils.RetailItemVariantId, variant.Id);

						// The result is set before Finish so the caller receives the ids with Ok.
						Activity.SetResult(Result.Ok, intent);

						Activity.Finish();
					}
				}
			);
			items.SetLayoutManager(new LinearLayoutManager(Activity));
			items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.divider_height_regular)));
			items.HasFixedSize = true;
			items.SetAdapter(adapter);

			// Variants are loaded once, synchronously, when the view is created.
			var variants = itemModel.GetVariantsByItemId(itemId);

			adapter.SetItems (variants);

			return view;
		}
	}
}
