// Stand-in for Xamarin.Android.Support.v7.AppCompat's Android.Support.V7.App.AlertDialog: the same dialog as the
// framework's, built by the same Builder.
using Android.Content;

namespace Android.Support.V7.App
{
    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context)
        {
        }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context)
            {
            }
        }
    }
}
