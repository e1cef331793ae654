/*
 * Lists cross-sell retail items by description and reports which one was tapped. It reuses the
 * search row layout and RetailItemViewHolder but binds only the name, leaving the item number and
 * image views untouched. Taps arrive from the holder as a position and are mapped to the item at
 * that index of the current list.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using MelriVik.Mobile.POS.Core.Domain.Items;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class RetailItemCrossSellAdapter : RecyclerView.Adapter
    {
        private Action<RetailItem> itemClickedListener;
        private List<RetailItem> items;
        
        public RetailItemCrossSellAdapter(Action<RetailItem> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<RetailItem> items)
        {
            // The caller's list is kept by reference, not copied.
            this.items = items;
            this.NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            var myHolder = holder as RetailItemViewHolder;
            if (item != null && myHolder != null)
            {
                myHolder.ItemName.Text = item.Description;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new RetailItemViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemRetailItemSearch, parent, true),
                position => { itemClickedListener(items[position]); });
        }

        /// <summary>
        /// Zero until SetItems has supplied a list.
        /// </summary>
        public override int ItemCount => items == null ? 0 : items.Count;
    }
}
