// Stand-in for Mono.Android's Android.Widget.Spinner: holds its adapter and the selected position.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class Spinner : ViewGroup
    {
        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ISpinnerAdapter Adapter { get; set; }

        public int SelectedItemPosition { get; private set; }

        /// <summary>
        /// Only stores it; Android would also raise the item-selected event.
        /// </summary>
        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
        }
    }
}
