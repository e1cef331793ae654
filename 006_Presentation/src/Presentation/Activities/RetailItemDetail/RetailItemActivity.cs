/*
 * Hosts the item details fragment as a phone screen and passes it the intent's extras as its
 * arguments; Up in the action bar behaves like back.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using Presentation.Activities.Base;

namespace Presentation.Activities.RetailItemDetail
{
	/// <summary>
	/// On a phone, an item's details (extras RetailItemId and optionally RetailItemVariantId).
	/// </summary>
	[Activity(Label = "@string/RetailItemLookupTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class RetailItemActivity : PosActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			// Only the first creation adds the fragment; after a recreation the fragment manager
			// has already restored it from the saved state.
			if (bundle == null)
			{
				var fragment = RetailItemFragment.NewInstance();
				fragment.Arguments = Intent.Extras;
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, fragment);
				transaction.Commit();
			}
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				OnBackPressed();
			}

			return base.OnOptionsItemSelected(item);
		}
	}
}
