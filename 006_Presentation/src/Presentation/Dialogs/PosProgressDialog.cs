/*
 * Wraps ProgressDialog so the user cannot cancel it, and records whether Dismiss was ever
 * requested. Dismiss sets IsDismissed even when the dialog is not showing, but calls the base
 * dismiss only while it is shown.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Application = Android.App.Application;

namespace Presentation.Dialogs
{
    public class PosProgressDialog : Android.App.ProgressDialog
    {
        public bool IsDismissed { get; set; }

        /// <summary>
        /// The runtime-wrapping constructor also applies Init, so wrapped instances are
        /// non-cancelable too.
        /// </summary>
        protected PosProgressDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        public PosProgressDialog(Context context) : base(context)
        {
            Init();
        }

        public PosProgressDialog(Context context, int theme) : base(context, theme)
        {
            Init();
        }


        void Init()
        {
            SetCancelable(false);
        }

        public override void Dismiss()
        {
            IsDismissed = true;

            if (IsShowing)
            {
                base.Dismiss();
            }
        }
    }
}
