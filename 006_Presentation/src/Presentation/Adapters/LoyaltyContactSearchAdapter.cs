/*
 * Shows loyalty contact search results in a RecyclerView, each row giving the contact's name and
 * email, and hands the tapped LoyaltyContact to the callback supplied at construction. SetItems
 * replaces the list and rebinds every row. Each holder is given a lambda that resolves its adapter
 * position to a contact in the list current at tap time.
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
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using Presentation.Utils;

namespace Presentation.Adapters
{
    public class LoyaltyContactSearchAdapter : RecyclerView.Adapter
    {
        Action<LoyaltyContact> itemClickedListener;
        /// <summary>
        /// Null until SetItems is called; ItemCount returns 0 then, so no row is bound against a
        /// null list.
        /// </summary>
        List<LoyaltyContact> items;

        public LoyaltyContactSearchAdapter (Action<LoyaltyContact> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Keeps the given list reference and redraws all rows; passing null empties the view.
        /// </summary>
        public void SetItems(List<LoyaltyContact> items)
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

            var infoHolder = holder as LoyaltyContactSearchViewHolder;
            // Both the list entry and the holder type are checked before writing, so a null entry
            // leaves the row's previous text in place.
            if(item != null && infoHolder != null)
            {
                infoHolder.ItemTitle.Text = item.Name;
                infoHolder.ItemSubtitle.Text = item.Email;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
        {
            var itemView = Utils.Utils.ViewUtils.Inflate (LayoutInflater.From (parent.Context), Resource.Layout.LoyaltyContactListItem, parent);

            return new LoyaltyContactSearchViewHolder(itemView, position => itemClickedListener(items[position]));
        }

        public class LoyaltyContactSearchViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            readonly Action<int> itemClicked;
            public TextView ItemTitle { get; private set; }
            public TextView ItemSubtitle { get; private set; }

            public LoyaltyContactSearchViewHolder (View itemView, Action<int> itemClicked) : base (itemView)
            {
                ItemTitle = itemView.FindViewById<TextView> (Resource.Id.textViewProductName);
                ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.textViewEmail);

                this.itemClicked = itemClicked;

                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Taps on a row with NoPosition, for example one being removed, do nothing.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    itemClicked(AdapterPosition);
                }
            }
        }
    }
}
