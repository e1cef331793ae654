// Stand-in for Xamarin.Android.Support.Fragment's Android.Support.V4.App.FragmentActivity: an activity with fragments.
using Android.App;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this, null);
        }

        public FragmentManager SupportFragmentManager { get; }

        public virtual void OnAttachFragment(Fragment fragment)
        {
        }
    }
}
