/*
 * Lists product variants for selection. Each row shows the variant's dimension values joined with
 * " - ", and tapping a row hands the chosen Variant object to the listener. SetItems replaces the
 * list and redraws; before that the list is null and no rows are shown.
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
    class SelectVariantAdapter : RecyclerView.Adapter
    {
        private Action<Variant> itemClickedListener;
        private List<Variant> items;

        public SelectVariantAdapter(Action<Variant> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Keeps the caller's list reference; the click handler reads it at tap time.
        /// </summary>
        public void SetItems(List<Variant> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            Variant item = items[position];
            SelectVariantViewHolder viewHolder = (holder as SelectVariantViewHolder);
            if (item != null && viewHolder != null)
            {
                // VariantDimension1 always starts the label, and dimensions 2 to 6 are appended in
                // order only when non-empty. Example: Red, empty, L gives "Red - L"; Red, M and
                // the rest empty gives "Red - M".
                viewHolder.ItemName.Text = item.VariantDimension1;

                if (!string.IsNullOrEmpty(item.VariantDimension2))
                {
                    viewHolder.ItemName.Text = viewHolder.ItemName.Text + " - " + item.VariantDimension2;
                }
                if (!string.IsNullOrEmpty(item.VariantDimension3))
                {
                    viewHolder.ItemName.Text = viewHolder.ItemName.Text + " - " + item.VariantDimension3;
                }
                if (!string.IsNullOrEmpty(item.VariantDimension4))
                {
                    viewHolder.ItemName.Text = viewHolder.ItemName.Text + " - " + item.VariantDimension4;
                }
                if (!string.IsNullOrEmpty(item.VariantDimension5))
                {
                    viewHolder.ItemName.Text = viewHolder.ItemName.Text + " - " + item.VariantDimension5;
                }
                if (!string.IsNullOrEmpty(item.VariantDimension6))
                {
                    viewHolder.ItemName.Text = viewHolder.ItemName.Text + " - " + item.VariantDimension6;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The position from the holder indexes the list current at tap time.
            return new SelectVariantViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.list_item_variant, parent, true), position =>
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

    /// <summary>
    /// Single-text row holder that reports taps as adapter positions.
    /// </summary>
    public class SelectVariantViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        public TextView ItemName { get; private set; }

        private Action<int> itemClicked;

        public SelectVariantViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.variant_name);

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
