/*
 * Shows a contact's past transactions as a list, newest first, with one row per transaction
 * showing its store name and date. SetItems sorts and stores the list, then refreshes the view.
 * RecyclerView then reads ItemCount, creates rows through OnCreateViewHolder and fills them in
 * OnBindViewHolder. Each row's holder reports a tap as a position, and the adapter turns that
 * position back into the transaction at that index of its current list before passing it to the
 * listener given to the constructor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class LoyaltyContactTransactionAdapter : RecyclerView.Adapter
    {
        private Action<TransactionForStaticDisplay> itemClickedListener;
        /// <summary>
        /// Null until SetItems is first called, which is why ItemCount reports 0 in that state.
        /// </summary>
        private List<TransactionForStaticDisplay> items;

        public LoyaltyContactTransactionAdapter(Action<TransactionForStaticDisplay> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<TransactionForStaticDisplay> items)
        {
            // OrderByDescending builds a new list, so the caller's list keeps its own order; the
            // argument must not be null. Entries with equal dates keep their relative order
            // because the LINQ sort is stable.
            this.items = items.OrderByDescending(x => x.Date).ToList();
            this.NotifyDataSetChanged();
        }

        public override int ItemCount => items == null ? 0 : items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            var myHolder = holder as LoyaltyContactTransactionViewHolder;
            if (item != null && myHolder != null)
            {
                myHolder.ItemTitle.Text = item.Terminal.Store.Name;
                // The "f" standard format gives the long date followed by the short time, in the
                // current culture.
                myHolder.ItemSubtitle.Text = item.Date.ToString("f");
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The click lambda reads items when the tap happens, not when the row is created, so
            // it follows any list set later through SetItems.
            return new LoyaltyContactTransactionViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemLoyaltyContactTransaction, parent, true),
                position => { itemClickedListener(items[position]); });
        }

        public class LoyaltyContactTransactionViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private Action<int> itemClicked;

            public TextView ItemTitle { get; private set; }

            public TextView ItemSubtitle { get; private set; }

            public LoyaltyContactTransactionViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                this.ItemTitle = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionTitle);
                this.ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionSubtitle);
                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Ignores taps while the row has no adapter position, such as during removal or
                // before layout, so no invalid index reaches the lambda.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    itemClicked.Invoke(AdapterPosition);
                }
            }
        }
    }
}
