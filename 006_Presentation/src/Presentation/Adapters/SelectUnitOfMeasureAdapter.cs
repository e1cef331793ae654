/*
 * Lists the units of measure supplied through SetItems, showing each unit's Id, and reports the
 * tapped ItemUnitOfMeasure object to the listener given at construction. Until SetItems is called
 * the list is null and ItemCount is 0.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Items;
using static Presentation.Utils.Utils;
using System;
using System.Collections.Generic;

namespace Presentation.Adapters
{
    class SelectUnitOfMeasureAdapter : RecyclerView.Adapter
    {
        private Action<ItemUnitOfMeasure> itemClickedListener;
        private List<ItemUnitOfMeasure> items;

        public SelectUnitOfMeasureAdapter (Action<ItemUnitOfMeasure> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Keeps the caller's list reference and redraws every row.
        /// </summary>
        public void SetItems(List<ItemUnitOfMeasure> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ItemUnitOfMeasure item = items[position];
            SelectUnitOfMeasureViewHolder viewHolder = (holder as SelectUnitOfMeasureViewHolder);
            // Binding is skipped if the entry is null or the holder is of another type.
            if (item != null && viewHolder != null)
            {
                viewHolder.ItemName.Text = item.Id;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The tap maps the holder's adapter position to the entry at that index in whatever
            // list is current at tap time.
            return new SelectUnitOfMeasureViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.list_item_unit_of_measure, parent, true), position =>
            {
                itemClickedListener.Invoke(items[position]);
            });
        }

        public override int ItemCount
        {
            get
            {
                if (items == null)
                {
                    return 0;
                }
                return items.Count;
            }
        }
    }

    public class SelectUnitOfMeasureViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        public TextView ItemName { get; private set; }

        private Action<int> itemClicked;

        public SelectUnitOfMeasureViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.unit_of_measure_name);

            this.itemClicked = itemClicked;
            itemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // Taps while the holder has no adapter position are dropped, so items is never indexed
            // with NoPosition.
            if (AdapterPosition != RecyclerView.NoPosition)
            {
                itemClicked.Invoke(AdapterPosition);
            }
        }
    }
}
