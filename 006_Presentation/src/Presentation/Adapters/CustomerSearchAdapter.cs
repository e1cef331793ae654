/*
 * Shows customer search results as a clickable RecyclerView list and reports the tapped Customer
 * to the callback given at construction. SetItems replaces the whole list and triggers a full
 * rebind. OnCreateViewHolder gives each holder a lambda that turns its adapter position into the
 * Customer at that index of the current list, and the holder calls it on tap.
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
using MelriVik.Mobile.POS.Core.Domain.Customers;
using Presentation.Utils;

namespace Presentation.Adapters
{
    public class CustomerSearchAdapter : RecyclerView.Adapter
    {
        Action<Customer> itemClickedListener;
        /// <summary>
        /// Null until SetItems is first called; ItemCount reports 0 in that state, so no row is
        /// bound against a null list.
        /// </summary>
        List<Customer> items;

        public CustomerSearchAdapter (Action<Customer> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Keeps the caller's list reference, not a copy, and redraws every row; passing null
        /// empties the view.
        /// </summary>
        public void SetItems(List<Customer> items)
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

            var infoHolder = holder as CustomerSearchViewHolder;
            if(item != null && infoHolder != null)
            {
                infoHolder.ItemTitle.Text = item.Name;
                // The subtitle is address line, postal code and city joined by commas, e.g. "Main
                // St 1, 1000, Springfield"; a null Address would throw here.
                infoHolder.ItemSubtitle.Text = item.Address.Address1 + ", " + item.Address.PostalCode + ", " + item.Address.City;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
        {
            var itemView = Utils.Utils.ViewUtils.Inflate (LayoutInflater.From (parent.Context), Resource.Layout.AutocompleteListItem, parent);

            // The lambda reads items when the row is tapped, so it uses whatever list is current
            // at that moment.
            return new CustomerSearchViewHolder(itemView, position => itemClickedListener(items[position]));
        }

        public class CustomerSearchViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            readonly Action<int> itemClicked;
            public TextView ItemTitle { get; private set; }
            public TextView ItemSubtitle { get; private set; }

            public CustomerSearchViewHolder (View itemView, Action<int> itemClicked) : base (itemView)
            {
                ItemTitle = itemView.FindViewById<TextView> (Resource.Id.textView1);
                ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.textView2);

                this.itemClicked = itemClicked;

                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // AdapterPosition is NoPosition while the row is being removed or before layout
                // settles, so such taps are ignored.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    itemClicked(AdapterPosition);
                }
            }
        }
    }
}
