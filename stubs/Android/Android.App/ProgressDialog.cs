// Stand-in for Mono.Android's Android.App.ProgressDialog: a dialog with a message and no buttons.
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
    }
}
