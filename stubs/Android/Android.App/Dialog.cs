// Stand-in for Mono.Android's Android.App.Dialog: a shown dialog is recorded for the device host to print and to
// press its buttons.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        internal bool Cancelable { get; private set; } = true;

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        /// <summary>
        /// Only reports the dialog to Device.Host once; unlike Android, no window is created or
        /// drawn.
        /// </summary>
        public virtual void Show()
        {
            if (!IsShowing)
            {
                IsShowing = true;
                Device.Host.Show(this);
            }
        }

        public virtual void Dismiss()
        {
            if (IsShowing)
            {
                IsShowing = false;
                Device.Host.Dismiss(this);
            }
        }
    }
}
