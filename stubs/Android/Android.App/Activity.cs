// Stand-in for Mono.Android's Android.App.Activity: holds its intent, content view and result; the device host
// creates it and makes its lifecycle calls (the internal Perform* members).
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        public Intent Intent { get; set; }

        public Application Application { get; internal set; }

        public string Title { get; set; }

        public Window Window { get; } = new Window();

        public IWindowManager WindowManager { get; } = new DeviceWindowManager();

        /// <summary>
        /// Builds a new inflater on every read, whereas Android returns one cached inflater.
        /// </summary>
        public MenuInflater MenuInflater => new MenuInflater(this);

        public bool IsFinishing { get; internal set; }

        internal View ContentView { get; private set; }

        internal Result ResultCode { get; private set; }

        internal Intent ResultData { get; private set; }

        internal bool IsResumed { get; set; }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            ContentView = view;
        }

        public View FindViewById(int id)
        {
            return ContentView?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return View.Cast<T>(FindViewById(id), id);
        }

        public override void StartActivity(Intent intent)
        {
            Device.Host.StartActivity(this, null, intent, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Host.StartActivity(this, null, intent, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            Device.Host.Finish(this);
        }

        public void RunOnUiThread(Action action)
        {
            if (Device.Host.IsUiThread)
            {
                action();
            }
            else
            {
                Device.Host.Post(action);
            }
        }

        public virtual void OnUserInteraction()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// Has an empty body and no check that overrides call the base method, unlike Android,
        /// which throws SuperNotCalledException when a lifecycle callback skips it.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void PerformUserInteraction()
        {
            OnUserInteraction();
        }

        internal void PerformCreate()
        {
            // Always passes a null bundle, so saved state is never restored; Android passes the
            // saved state when it recreates an activity.
            OnCreate(null);
        }

        internal void PerformPostCreate()
        {
            OnPostCreate(null);
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformResume()
        {
            IsResumed = true;
            OnResume();
        }

        internal void PerformPause()
        {
            IsResumed = false;
            OnPause();
        }

        internal void PerformDestroy()
        {
            OnDestroy();
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }
}
