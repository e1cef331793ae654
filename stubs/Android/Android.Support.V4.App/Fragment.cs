// Stand-in for Xamarin.Android.Support.Fragment's Android.Support.V4.App.Fragment: holds its activity, arguments and
// view; the device host makes its lifecycle calls when a transaction puts it into a container.
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        private FragmentManager childFragmentManager;

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public Bundle Arguments { get; set; }

        public bool RetainInstance { get; set; }

        public bool HasOptionsMenu { get; set; }

        /// <summary>
        /// Without an activity this throws NullReferenceException, while Android throws
        /// IllegalStateException for a fragment that is not attached.
        /// </summary>
        public Resources Resources => Activity.Resources;

        public Android.Views.View View { get; internal set; }

        public FragmentManager FragmentManager { get; internal set; }

        public FragmentManager ChildFragmentManager => childFragmentManager ?? (childFragmentManager = new FragmentManager(null, this));

        internal bool IsResumed { get; set; }

        internal bool HasChildFragments => childFragmentManager != null;

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public string GetString(int resId, params object[] formatArgs)
        {
            return Resources.GetString(resId, formatArgs);
        }

        public void StartActivity(Intent intent)
        {
            Device.Host.StartActivity(Activity, this, intent, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Host.StartActivity(Activity, this, intent, requestCode);
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }
    }
}
