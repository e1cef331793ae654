/*
 * Shows a non-cancelable alert dialog holding a single text field, prefilled from EditTextText,
 * and reports the typed text through an OK callback. The constructor only stores settings. Show
 * builds and displays a fresh dialog from them on each call, adding the OK and cancel buttons only
 * when their callbacks are set.
 */
using System;
using Android.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Presentation.Utils;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Presentation.Dialogs
{
    public class EditTextDialog
    {
        readonly Context context;
        public string Title { get; set; }
        public string Message { get; set; }
        public string EditTextText { get; set; }

        Action<string> onOk;
        /// <summary>
        /// A string resource id; -1 means Resource.String.ok is used. cancelMessage works the same
        /// way with Resource.String.cancel_dialog.
        /// </summary>
        int okMessage;

        Action onCancel;
        int cancelMessage;

        public EditTextDialog (Context context, string title = "", string message = "",
                               Action<string> onOk = null, int okMessage = -1,
                               Action onCancel = null, int cancelMessage = -1)
        {
            this.context = context;
            this.Title = title;
            this.Message = message;
            this.onOk = onOk;
            this.okMessage = okMessage;
            this.onCancel = onCancel;
            this.cancelMessage = cancelMessage;
        }
        
        public void Show ()
        {
            // Defaults are written back into the fields, so later Show calls skip this step.
            if (okMessage < 0) {
                okMessage = Resource.String.ok;
            }

            if (cancelMessage < 0) {
                cancelMessage = Resource.String.cancel_dialog;
            }

            var dialogView = Utils.Utils.ViewUtils.Inflate (LayoutInflater.From (context), Resource.Layout.DialogEditText);

            var editTextField = dialogView.FindViewById<EditText>(Resource.Id.editTextField);

            editTextField.Text = EditTextText;

            var dialogBuilder = new AlertDialog.Builder (context);
            // Back presses and outside taps do not close the dialog; its buttons do.
            dialogBuilder.SetCancelable (false);

            if (!string.IsNullOrEmpty (Title)) {
                dialogBuilder.SetTitle (Title);
            }

            if (!string.IsNullOrEmpty (Message)) {
                dialogBuilder.SetMessage (Message);
            }

            dialogBuilder.SetView (dialogView);

            if (onOk != null) {
                dialogBuilder.SetPositiveButton (okMessage,
                    (sender, args) => {
                        // The field is looked up again at click time, and its current text, not
                        // EditTextText, is what onOk receives.
                        var editText = dialogView.FindViewById<EditText> (Resource.Id.editTextField);
                        onOk (editText.Text);
                    });
            }

            if (onCancel != null) {
                dialogBuilder.SetNegativeButton (cancelMessage,
                    (sender, args) => {
                        onCancel ();
                    });
            }

            dialogBuilder.Show ();
        }
        
    }
}
