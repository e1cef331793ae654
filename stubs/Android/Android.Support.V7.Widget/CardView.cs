// Stand-in for Xamarin.Android.Support.v7.CardView's Android.Support.V7.Widget.CardView.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Ignored here, so the card keeps no color.
        /// </summary>
        public void SetCardBackgroundColor(int color)
        {
        }
    }
}
