/*
 * Lists the PLU menu items of the terminal's current store, sorted by page and then by position on
 * the page. Tapping an item hands its id to RetailItemAdder. Once the item is added, either at
 * once or after a unit of measure comes back through OnActivityResult, the hosting PluMenuActivity
 * is finished.
 */
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;

using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.PluMenu
{
	/// <summary>
	/// The items of the store's PLU menu, page by page; the item tapped is added to the basket.
	/// </summary>
	public class PluMenuFragment : PosFragment
	{
		RetailItemModel itemModel;
		RetailItemSearchAdapter adapter;

		public static PluMenuFragment NewInstance()
		{
			return new PluMenuFragment();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			itemModel = new RetailItemModel(Activity);

			var view = ViewUtils.Inflate(inflater, Resource.Layout.PluMenuScreen, null, true);

			// Add returns false while the unit of measure screen is open, so in that case closing
			// waits for OnActivityResult.
			adapter = new RetailItemSearchAdapter(Activity, item =>
			{
				if (RetailItemAdder.Add(this, item.Id))
					Close();
			});
			var items = view.FindViewById<RecyclerView>(Resource.Id.PluMenuItems);
			items.SetLayoutManager(new LinearLayoutManager(Activity));
			items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
			items.SetAdapter(adapter);

			// The store id is read once here and captured by the callback, which drops entries
			// that belong to any other store.
			var storeId = AppData.TerminalGetCurrent(Activity).Store.Id;
			itemModel.GetPluMenuRetailItems(pluItems =>
			{
				adapter.SetItems(pluItems.Where(x => x.Store.Id == storeId).OrderBy(x => x.PageId).ThenBy(x => x.PageIndex).Select(x => x.Item).ToList());
			},
			exception => itemModel.HandleUIException(exception));

			return view;
		}

		void Close()
		{
			// Only the phone activity is finished; any other host activity stays open.
			if (Activity is PluMenuActivity)
				Activity.Finish();
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (RetailItemAdder.OnActivityResult(this, requestCode, resultCode, data))
				Close();
		}
	}
}
