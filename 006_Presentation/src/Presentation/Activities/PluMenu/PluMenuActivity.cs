/*
 * Hosts the PLU menu fragment as the whole screen of a phone activity and hands it the launching
 * intent's extras as its arguments; the Up arrow in the action bar acts like back.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using Presentation.Activities.Base;

namespace Presentation.Activities.PluMenu
{
	/// <summary>
	/// On a phone, the store's PLU menu.
	/// </summary>
	[Activity(Label = "@string/PluMenuTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class PluMenuActivity : PosActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			// A non-null bundle means the activity is being recreated, and the fragment manager
			// restores the fragment itself, so only the first creation adds one.
			if (bundle == null)
			{
				var fragment = PluMenuFragment.NewInstance();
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
