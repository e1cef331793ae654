/*
 * Wraps an alert dialog builder so a caller can await the dialog: Show displays it and returns a
 * task that completes when the positive button is pressed.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Support.V7.App;

namespace MelriVik.Omni.GUIExtensions.Android.Dialog
{
    /// <summary>
    /// An alert dialog whose Show can be awaited: the task ends when a button is pressed.
    /// </summary>
    public class AsyncDialog
    {
        private readonly AlertDialog.Builder builder;
        private readonly TaskCompletionSource<bool> closed = new TaskCompletionSource<bool>();

        public AsyncDialog(Context context)
        {
            builder = new AlertDialog.Builder(context);
            // With cancelling off, back or outside taps can't dismiss the dialog, so the positive
            // button is the only way the task completes; without a SetPositiveButton call it never
            // does.
            builder.SetCancelable(false);
        }

        public void SetMessage(int messageId)
        {
            builder.SetMessage(messageId);
        }

        public void SetMessage(string message)
        {
            builder.SetMessage(message);
        }

        public void SetPositiveButton(int textId)
        {
            builder.SetPositiveButton(textId, (sender, args) => closed.TrySetResult(true));
        }

        public Task Show()
        {
            builder.Show();
            return closed.Task;
        }
    }
}
