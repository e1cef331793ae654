/*
 * Lists error log entries in a RecyclerView, each row showing only the entry's date, and passes
 * the tapped ExceptionForDisplay to the callback supplied at construction. SetItems swaps in a new
 * list and rebinds all rows. Each holder maps its adapter position back to an entry of the current
 * list when tapped.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Exceptions;
using Presentation.Utils;

namespace Presentation.Adapters
{
    public class ErrorLogAdapter : RecyclerView.Adapter
    {
        Action<ExceptionForDisplay> itemClickedListener;
        /// <summary>
        /// Stays null until SetItems runs, which ItemCount treats as an empty list.
        /// </summary>
        List<ExceptionForDisplay> items;

        public ErrorLogAdapter (Action<ExceptionForDisplay> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<ExceptionForDisplay> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override int ItemCount
        {
            get
            {
                if(items == null)
                    return 0;

                return items.Count;
            }
        }

        public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];

            var infoHolder = holder as ErrorLogViewHolder;
            if(item != null && infoHolder != null)
            {
                // The "F" format gives the full date and long time pattern of the current culture.
                infoHolder.ItemTitle.Text = item.Date.ToString("F");
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
        {
            var itemView = Utils.Utils.ViewUtils.Inflate (LayoutInflater.From (parent.Context), Resource.Layout.PickListItem, parent);

            // items is read at tap time, so the entry matches the list in place when the user
            // taps.
            return new ErrorLogViewHolder(itemView, position => itemClickedListener(items[position]));
        }

        public class ErrorLogViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            readonly Action<int> itemClicked;
            public TextView ItemTitle { get; private set; }

            public ErrorLogViewHolder (View itemView, Action<int> itemClicked) : base (itemView)
            {
                ItemTitle = itemView.FindViewById<TextView> (Resource.Id.textView);

                this.itemClicked = itemClicked;

                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Taps on a row whose position is NoPosition, such as one being removed, are
                // dropped.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    itemClicked(AdapterPosition);
                }
            }
        }
    }
}
