// Stand-in for the ShowcaseView binding's Com.Github.Amlcurran.Showcaseview.ShowcaseView: a hint over a view; the
// built hint is recorded for the device host to print until it is dismissed or its activity is gone.
using Android.App;
using Android.Runtime;
using Android.Widget;
using Com.Github.Amlcurran.Showcaseview.Targets;

namespace Com.Github.Amlcurran.Showcaseview
{
    public class ShowcaseView : Java.Lang.Object
    {
        private ShowcaseView(Activity activity, string title, string text)
        {
            Activity = activity;
            Title = title;
            Text = text;
        }

        internal Activity Activity { get; }

        internal string Title { get; }

        internal string Text { get; }

        /// <summary>
        /// Does nothing; the library moves the hint's button to these layout parameters.
        /// </summary>
        public void SetButtonPosition(RelativeLayout.LayoutParams layoutParams)
        {
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Activity activity;
            private string title;
            private string text;

            public Builder(Activity activity)
            {
                this.activity = activity;
            }

            /// <summary>
            /// Ignores the target, unlike the library, which points the hint at that view.
            /// </summary>
            public Builder SetTarget(ViewTarget target)
            {
                return this;
            }

            public Builder SetContentTitle(int resId)
            {
                title = activity.Resources.GetString(resId);
                return this;
            }

            public Builder SetContentText(int resId)
            {
                text = activity.Resources.GetString(resId);
                return this;
            }

            public Builder WithNewStyleShowcase()
            {
                return this;
            }

            public Builder SetStyle(int theme)
            {
                return this;
            }

            public ShowcaseView Build()
            {
                var view = new ShowcaseView(activity, title, text);
                Device.Host.Show(view);
                return view;
            }
        }
    }
}
