// Stand-in for Xamarin.Android.Support.v7.AppCompat's Android.Support.V7.App.ActionBar: its settings only; the
// device host always offers the "home" (up) item in the options menu.
namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar()
        {
        }

        public float Elevation { get; set; }

        /// <summary>
        /// Ignored here; AppCompat would show or hide the up arrow in the action bar.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }
    }
}
