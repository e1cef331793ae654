using Android.App;
using Android.Content;

using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;

using Presentation.Activities.Base;
using Presentation.Activities.SelectUnitOfMeasure;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.RetailPos
{
	/// <summary>
	/// Adds an item to the basket from a screen: asks for the unit of measure when the item is sold in several
	/// (the answer comes back to the screen's OnActivityResult), and through TransactionModel for the variant.
	/// </summary>
	public static class RetailItemAdder
	{
		/// <summary>
		/// Screens that call Add must pass their OnActivityResult on to OnActivityResult below,
		/// which matches on this code.
		/// </summary>
		public const int SelectUnitOfMeasureRequest = 100;

		/// <summary>
		/// Returns false while the unit of measure is being chosen.
		/// </summary>
		public static bool Add(PosFragment fragment, string itemId)
		{
			var itemModel = new RetailItemModel(fragment.Activity);
			var item = itemModel.GetRetailItemById(itemId);

			// Unknown and blocked items also return true: nothing is added, but the caller closes
			// as though done.
			if (item is UnknownItem)
				return true;

			if (item.Blocked)
			{
				itemModel.ShowDialog(Resource.String.ItemBlocked);
				return true;
			}

			// With no list or a single unit of measure, the item goes in directly in its own unit.
			if (item.ItemUnitOfMeasures != null && item.ItemUnitOfMeasures.Count > 1)
			{
				var intent = new Intent();
				intent.SetClass(fragment.Activity, typeof(SelectUnitOfMeasureActivity));
				intent.PutExtra(BundleUtils.RetailItemId, item.Id);
				fragment.StartActivityForResult(intent, SelectUnitOfMeasureRequest);
				return false;
			}

			new TransactionModel(fragment.Activity).AddItemToRetailTransaction(item);
			return true;
		}

		/// <summary>
		/// Adds the item in the unit of measure chosen; returns whether the result was the chosen unit.
		/// </summary>
		public static bool OnActivityResult(PosFragment fragment, int requestCode, int resultCode, Intent data)
		{
			if (requestCode != SelectUnitOfMeasureRequest || resultCode != (int)Result.Ok)
				return false;

			var itemModel = new RetailItemModel(fragment.Activity);
			// The item is loaded again by the id the chooser returns, then given the chosen unit
			// before it is added.
			var item = itemModel.GetRetailItemById(data.GetStringExtra(BundleUtils.RetailItemId));
			item.UnitOfMeasure = itemModel.UnitOfMeasureGetById(data.GetStringExtra(BundleUtils.RetailItemUomId));

			new TransactionModel(fragment.Activity).AddItemToRetailTransaction(item);
			return true;
		}
	}
}
