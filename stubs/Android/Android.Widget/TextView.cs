// Stand-in for Mono.Android's Android.Widget.TextView: holds its text, hint and editor-action listener.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = "";
        private IOnEditorActionListener editorActionListener;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }

        public string Hint { get; set; }

        /// <summary>Set from an XML inputType naming a password: the screen shows the text masked.</summary>
        internal bool IsPassword { get; set; }

        public void SetText(int resid)
        {
            Text = Context.Resources.GetString(resid);
        }

        /// <summary>
        /// An empty body: the color is ignored, unlike Android, which redraws the text in it.
        /// </summary>
        public void SetTextColor(Color color)
        {
        }

        public void SetOnEditorActionListener(IOnEditorActionListener l)
        {
            editorActionListener = l;
        }

        internal virtual void PerformEditorAction(ImeAction action)
        {
            editorActionListener?.OnEditorAction(this, action, null);
        }
    }
}
