// Stand-in for Mono.Android's Android.Widget.RelativeLayout.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Ignores the rule; Android stores it to position the view.
            /// </summary>
            public void AddRule(LayoutRules verb)
            {
            }
        }
    }
}
