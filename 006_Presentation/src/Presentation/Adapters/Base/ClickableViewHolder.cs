using System;
using Android.Support.V7.Widget;
using Android.Views;

namespace Presentation.Adapters.Base
{
    /// <summary>
    /// A list item's view holder that reports a click on one of its views with the item's position.
    /// </summary>
    public class ClickableViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Action<int> clicked;

        public ClickableViewHolder(View itemView, View clickableView, Action<int> clicked) : base(itemView)
        {
            this.clicked = clicked;
            clickableView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // A click while the item is being removed or is not yet laid out has no position, and
            // is ignored rather than passing -1.
            if (AdapterPosition != RecyclerView.NoPosition)
            {
                clicked(AdapterPosition);
            }
        }
    }
}
