/*
 * Drawer activity that picks a tablet or phone layout and shows its detail screen by replacing the
 * fragment in the DetailContentId container. On tablets, each attached PosFragment sets the detail
 * card's background to its TabletBackgroundColor.
 */
using Android.Support.V4.App;
using Android.Support.V7.Widget;

namespace Presentation.Activities.Base
{
    public abstract class PosDrawerMasterDetailActivity : PosDrawerActivity
    {
        /// <summary>
        /// Subclasses may point this at another container before replacing fragments.
        /// </summary>
        protected int DetailContentId = Resource.Id.DetailFragment;

        protected override void SetContentView()
        {
            if (IsTablet)
            {    
                SetContentView(Resource.Layout.drawer_layout_tablet);
            }
            else
            {
                SetContentView(Resource.Layout.drawer_layout_phone); 
            }            
        }

        protected void ReplaceDetailFragment(PosFragment fragment)
        {
            FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
            ft.Replace(DetailContentId, fragment);
            ft.Commit();
        }

        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            OnAttachFragmentSkipContent(fragment);

            if (IsTablet && fragment is PosFragment)
            {
                var color = (fragment as PosFragment).TabletBackgroundColor;
                // The tablet layout's detail container must be a CardView for this cast to
                // succeed.
                CardView cardView = (CardView)FindViewById(DetailContentId);
                cardView.SetCardBackgroundColor((int)color);
            }
        }
    }
}
