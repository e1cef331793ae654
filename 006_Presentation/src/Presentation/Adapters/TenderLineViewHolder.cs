using System;
using Android.Views;
using Android.Widget;
using Presentation.Adapters.Base;

namespace Presentation.Adapters
{
    /// <summary>
    /// A tender line of the list: its tender type and amount, and the button that voids it.
    /// </summary>
    public class TenderLineViewHolder : ClickableViewHolder
    {
        public TextView ItemTitle { get; private set; }

        public TextView ItemVoided { get; private set; }

        /// <summary>
        /// The tender_line_void view is handed to the base as the click target with voidClicked. It
        /// is also ItemVoided, whose text and enabled state the adapter sets. A tap elsewhere on
        /// the row is not passed to voidClicked.
        /// </summary>
        public TenderLineViewHolder(View itemView, Action<int> voidClicked) : base(itemView, itemView.FindViewById(Resource.Id.tender_line_void), voidClicked)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.tender_line_title);
            ItemVoided = itemView.FindViewById<TextView>(Resource.Id.tender_line_void);
        }
    }
}
