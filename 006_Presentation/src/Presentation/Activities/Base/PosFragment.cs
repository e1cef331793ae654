/*
 * Base fragment whose tablet detail background defaults to light_grey; subclasses override
 * TabletBackgroundColor.
 */
using Android.Graphics;

namespace Presentation.Activities.Base
{
    public class PosFragment : Android.Support.V4.App.Fragment
    {
        public virtual Color TabletBackgroundColor 
        {
            get { return new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.light_grey)); }
        }
    }
}
