/*
 * Lists retail items from a search, showing each item's description, id and a round thumbnail
 * loaded on demand. Binding starts an image request through RetailItemModel for each row. The
 * image view's Tag records which item the row is waiting for, so results that arrive after the row
 * has been reused for another item are dropped. Taps map the holder's position back to the item in
 * the current list and pass it to the listener.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using MelriVik.Mobile.POS.Core.Domain.Items;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class RetailItemSearchAdapter : RecyclerView.Adapter
    {
        private Action<RetailItem> itemClickedListener;
        private List<RetailItem> items;
        /// <summary>
        /// Created once per adapter from the given context and used for every image request.
        /// </summary>
        private RetailItemModel itemModel;

        public RetailItemSearchAdapter(Context context, Action<RetailItem> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
            this.itemModel = new RetailItemModel(context);
        }

        public void SetItems(List<RetailItem> items)
        {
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
                myHolder.ItemNumber.Text = item.Id;
                
                // The Tag is emptied before the old image is cleared, then set to the new item's
                // id. The callbacks compare against this id to decide whether their result still
                // belongs to this row.
                myHolder.Image.Tag = string.Empty;
                ImageUtils.ClearImageView(myHolder.Image);
                myHolder.Image.Tag = item.Id;

                // Requests a square image of 100 by 100.
                const int defaultSize = 100;
                this.itemModel.ImageGetByRetailItemId(item.Id, new ImageSize(defaultSize, defaultSize),
                    async (itemImage, crossfade) =>
                    {
                        var imageBitmap = await ImageUtils.DecodeImageAsync(itemImage.Image);
                        // If the row has since been bound to another item, its Tag holds that
                        // item's id, so this decoded bitmap is discarded.
                        if (myHolder == null || myHolder.Image == null || myHolder.Image.Tag.ToString() != item.Id)
                        {
                            return;
                        }

                        // Emptying the Tag marks this row's request as finished.
                        myHolder.Image.Tag = string.Empty;
                        myHolder.Image.SetImageDrawable(new ImageUtils.CircleDrawable(imageBitmap));
                    }, () =>
                    {
                        // Clears the Tag only if it still names this item, so a newer bind's
                        // pending id survives.
                        if (myHolder.Image.Tag.ToString() == item.Id)
                        {
                            myHolder.Image.Tag = string.Empty;
                        }
                    });
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new RetailItemViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemRetailItemSearch, parent, true),
                position => { itemClickedListener(items[position]); });
        }

        public override int ItemCount => items == null ? 0 : items.Count;
    }
}
