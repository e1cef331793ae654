// Stand-in for the ShowcaseView binding's Com.Github.Amlcurran.Showcaseview.Targets.ViewTarget: the view a hint points at.
using Android.Views;

namespace Com.Github.Amlcurran.Showcaseview.Targets
{
    public class ViewTarget : Java.Lang.Object
    {
        public ViewTarget(View view)
        {
        }
    }
}
