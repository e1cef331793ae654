/*
 * Hosts the item search fragment on a phone. The fragment is created in the mode given by the
 * SearchMode extra, or ItemSearch when that extra is absent, and receives the intent's extras; Up
 * acts like back.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using Presentation.Activities.Base;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.RetailItemSearch
{
	/// <summary>
	/// On a phone, the item search (extra SearchMode, a RetailItemSearchFragment.RetailItemSearchMode).
	/// </summary>
	[Activity(Label = "@string/RetailItemSearchTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class RetailItemSearchActivity : PosActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			if (bundle == null)
			{
				// The intent's extras then replace the arguments that NewInstance built.
				// OnCreateView reads the mode from these arguments and falls back to the field set
				// here, so it also works when the extra is missing.
				var fragment = RetailItemSearchFragment.NewInstance((RetailItemSearchFragment.RetailItemSearchMode)Intent.GetIntExtra(BundleUtils.SearchMode, (int)RetailItemSearchFragment.RetailItemSearchMode.ItemSearch));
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
