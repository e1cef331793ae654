// Stand-in for Mono.Android's Android.App.AlertDialog and its Builder: title, message, view and buttons, recorded for
// the device host; pressing a button calls its handler and dismisses the dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        internal const int ButtonPositive = -1;
        internal const int ButtonNegative = -2;

        protected AlertDialog(Context context) : base(context)
        {
        }

        protected AlertDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal string Title { get; set; }

        internal string Message { get; private set; }

        internal View View { get; set; }

        internal List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new List<(int, string, EventHandler<DialogClickEventArgs>)>();

        public virtual void SetMessage(string message)
        {
            Message = message;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private readonly AlertDialog dialog;

            public Builder(Context context)
            {
                this.context = context;
                // A builder makes one dialog, so Create and Show return the same instance every
                // time; Android's builder creates a new dialog on each call.
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                return SetMessage(context.Resources.GetString(messageId));
            }

            public Builder SetMessage(string message)
            {
                dialog.SetMessage(message);
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.View = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                dialog.SetCancelable(cancelable);
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(context.Resources.GetString(textId), handler);
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                // Each call adds another button, even one of the same kind; Android keeps one
                // positive and one negative button, and a later call replaces the earlier one.
                dialog.Buttons.Add((ButtonPositive, text, handler));
                return this;
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.Add((ButtonNegative, context.Resources.GetString(textId), handler));
                return this;
            }

            public AlertDialog Create()
            {
                return dialog;
            }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }
}
