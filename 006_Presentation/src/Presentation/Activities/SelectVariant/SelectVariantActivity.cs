/*
 * Shows the variant picker: a new SelectVariantFragment, given the starting intent's extras as its
 * arguments, fills the ContentId container.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Presentation.Activities.Base;

namespace Presentation.Activities.SelectVariant
{
	[Activity(ConfigurationChanges= ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class SelectVariantActivity : PosActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// On recreation the fragment manager restores the earlier fragment itself, so it is
			// not replaced again.
			if (bundle == null)
			{
				var fragment = SelectVariantFragment.NewInstance();
				fragment.Arguments = Intent.Extras;
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, fragment);
				transaction.Commit();
			}
		}
	}
}
