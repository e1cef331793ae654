// Stand-in for Mono.Android's Android.App.ProgressDialog: a dialog with a message and no buttons; each message it
// shows is also noted for the device host, which prints the screen only once the app is idle.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }

        public ProgressDialog(Context context, int theme) : base(context)
        {
        }

        protected ProgressDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void SetMessage(string message)
        {
            base.SetMessage(message);
            if (IsShowing)
            {
                Device.Host.Note("progress: " + message);
            }
        }

        public override void Show()
        {
            if (!IsShowing && Message != null)
            {
                Device.Host.Note("progress: " + Message);
            }
            base.Show();
        }
    }
}
