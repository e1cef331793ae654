// Stand-in for Mono.Android's Android.Widget.Toast: a shown toast is recorded for the device host to print.
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        private readonly string text;

        private Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The duration is ignored here; Android keeps a Long toast on screen longer.
        /// </summary>
        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return new Toast(context.Resources.GetString(resId));
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Device.Host.Note("toast: " + text);
        }
    }
}
