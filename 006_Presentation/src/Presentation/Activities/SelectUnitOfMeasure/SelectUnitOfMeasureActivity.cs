/*
 * Lets the user pick a unit of measure for one retail item and returns the choice to the caller.
 * The activity passes its intent extras to the fragment as arguments. The fragment reads the item
 * id, loads that item's units of measure into a list, and on a tap returns the item id and the
 * unit id as an Ok result and finishes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;

using DordaVia.Common.Util;

using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.SelectUnitOfMeasure
{
	[Activity(ConfigurationChanges= ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class SelectUnitOfMeasureActivity : PosActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// Extras are forwarded only on first creation; a recreated fragment keeps the
			// arguments it was restored with.
			if (bundle == null)
			{
				var fragment = SelectUnitOfMeasureFragment.NewInstance();
				fragment.Arguments = Intent.Extras;
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, fragment);
				transaction.Commit();
			}
		}
	}



	public class SelectUnitOfMeasureFragment : PosFragment
	{
		RecyclerView items;
		SelectUnitOfMeasureAdapter adapter;
		RetailItemModel itemModel;

		public override Color TabletBackgroundColor => new Color(ContextCompat.GetColor(Activity, Resource.Color.backgroundgray));

		public static SelectUnitOfMeasureFragment NewInstance()
		{
			return new SelectUnitOfMeasureFragment();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The arguments must carry RetailItemId; it is both the lookup key and part of the
			// result.
			var itemId = Arguments.GetString(BundleUtils.RetailItemId);

			itemModel = new RetailItemModel(Activity);

			var view = ViewUtils.Inflate(inflater, Resource.Layout.select_unit_of_measure_fragment, null, true); 

			items = view.FindViewById<RecyclerView>(Resource.Id.select_unit_of_measure_fragment_items);
			adapter = new SelectUnitOfMeasureAdapter(itemUom => 
				{
					// Respond with item uom id
					var intent = new Intent();
					intent.PutExtra(BundleUtils.RetailItemId, itemId);
					intent.PutExtra(BundleUtils.RetailItemUomId, itemUom.Id);

					// The result is set before Finish so the caller receives it with Ok.
					Activity.SetResult(Result.Ok, intent);

					Activity.Finish();
				}
			);
			items.SetLayoutManager(new LinearLayoutManager(Activity));
			items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.divider_height_regular)));
			items.HasFixedSize = true;
			items.SetAdapter(adapter);

			// Units are loaded once, synchronously, during view creation.
			var uoms = itemModel.ItemUnitOfMeasuresGetByItemId(itemId);

			adapter.SetItems(uoms);

			return view;
		}
	}
}
