// Stand-in for Xamarin.Android.Support.v7.AppCompat's Android.Support.V7.App.AppCompatActivity: an activity with an action bar.
using Android.Support.V4.App;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : FragmentActivity
    {
        public ActionBar SupportActionBar { get; } = new ActionBar();
    }
}
