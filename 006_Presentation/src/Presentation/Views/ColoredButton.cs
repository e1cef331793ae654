using Android.Content;
using Android.Util;
using Android.Widget;

namespace Presentation.Views
{
    /// <summary>
    /// The app's button, in the theme's colour.
    /// </summary>
    public class ColoredButton : Button
    {
        /// <summary>
        /// Android calls the single-argument constructor when the button is created in code.
        /// </summary>
        public ColoredButton(Context context) : base(context)
        {
        }

        /// <summary>
        /// Android calls this constructor when it inflates the button from layout XML.
        /// </summary>
        public ColoredButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
