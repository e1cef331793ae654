/*
 * Row holder shared by the retail item adapters; it caches the name, number and image views and
 * forwards taps. It reports only the row's adapter position, and each adapter maps that position
 * to its own item.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using static Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class RetailItemViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Action<int> itemClicked;

        public TextView ItemName { get; private set; }
        
        public TextView ItemNumber { get; private set; }

        public ImageView Image { get; private set; }

        public RetailItemViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.itemRetailItemName);
            ItemNumber = itemView.FindViewById<TextView>(Resource.Id.itemRetailItemNumber);
            Image = itemView.FindViewById<ImageView>(Resource.Id.itemRetailItemImage);
            this.itemClicked = itemClicked;
            itemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // NoPosition means the row is being removed or its position is not yet known. The tap
            // is then ignored so no invalid index is passed on.
            if (AdapterPosition != RecyclerView.NoPosition)
            {
                itemClicked(AdapterPosition);
            }
        }
    }
}
