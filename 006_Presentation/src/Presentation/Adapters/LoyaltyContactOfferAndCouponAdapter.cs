/*
 * Builds one sectioned list of published offers and coupons for a loyalty contact, mixing header
 * strings and PublishedOffer rows in a single List<object>. SetItems groups the offers into
 * coupon, promotional, mix-and-match, line discount and multi-line discount sections, each
 * preceded by a localized header. GetItemViewType then tells headers (type 0) from offers (type
 * 1), and OnCreateViewHolder and OnBindViewHolder pick the layout and holder by that type. Tapping
 * an offer row calls the selected callback, while toggling its checkbox writes the new state
 * straight into that PublishedOffer's Selected flag, so the adapter's objects carry the user's
 * choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;

namespace Presentation.Adapters
{
    public class LoyaltyContactOfferAndCouponAdapter : RecyclerView.Adapter
    {
        readonly Action<PublishedOffer> publishedOfferSelected;

        /// <summary>
        /// Holds string headers and PublishedOffer objects in display order; it is never null, so
        /// ItemCount needs no null check.
        /// </summary>
        List<object> items = new List<object>();

        public LoyaltyContactOfferAndCouponAdapter (Action<PublishedOffer> publishedOfferSelected)
        {
            this.publishedOfferSelected = publishedOfferSelected;
        }

        /// <summary>
        /// context is only used to load header text. Example: two coupons, one promotional offer
        /// and one line discount give seven rows: coupon header, two coupons, promotion header, the
        /// promotional offer, line discount header, the line discount.
        /// </summary>
        public void SetItems(Context context, List<PublishedOffer> publishedOffers)
        {
            // The list is rebuilt from scratch on each call, so earlier rows never linger.
            items.Clear();

            // Coupons are split off by OfferCode first; every other code goes on to the type-based
            // sections.
            var coupons = publishedOffers.Where(x => x.OfferCode == OfferCode.Coupons).ToList();
            var offers = publishedOffers.Where(x => x.OfferCode != OfferCode.Coupons).ToList();

            if (coupons != null && coupons.Count > 0)
            {
                items.Add(context.Resources.GetString(Resource.String.loyaltycontactoffercoupon_header_coupons));
                foreach (var coupon in coupons)
                {
                    items.Add(coupon);
                }
            }

            if(offers != null && offers.Count > 0)
            {
                // Offers whose OfferType is none of these four types land in no section and are
                // not shown.
                var promotionOffers = offers.Where(x => x.OfferCode != OfferCode.Coupons && x.OfferType == OfferType.Promotional).ToList();
                var mixMatchOffers = offers.Where(x => x.OfferCode != OfferCode.Coupons && x.OfferType == OfferType.MixMatch).ToList();
                var multilineDiscounts = offers.Where(x => x.OfferCode != OfferCode.Coupons && x.OfferType == OfferType.MultiLineDiscount).ToList();
                var lineDiscounts = offers.Where(x => x.OfferCode != OfferCode.Coupons && x.OfferType == OfferType.LineDiscount).ToList();

                if (promotionOffers.Count > 0)
                {
                    items.Add(context.Resources.GetString(Resource.String.loyaltycontactoffercoupon_header_promotion_offers));
                    foreach (var promotionOffer in promotionOffers)
                    {
                        items.Add(promotionOffer);
                    }
                }

                if(mixMatchOffers.Count > 0)
                {
                    items.Add(context.Resources.GetString(Resource.String.loyaltycontactoffercoupon_header_mix_match_offers));
                    foreach (var mixMatchOffer in mixMatchOffers)
                    {
                        items.Add(mixMatchOffer);
                    }
                }

                // Line discounts are added before multi-line discounts, the reverse of the order
                // in which their lists are built above.
                if(lineDiscounts.Count > 0)
                {
                    items.Add(context.Resources.GetString(Resource.String.loyaltycontactoffercoupon_header_line_discounts));
                    foreach (var lineDiscount in lineDiscounts)
                    {
                        items.Add(lineDiscount);
                    }
                }

                if(multilineDiscounts.Count > 0)
                {
                    items.Add(context.Resources.GetString(Resource.String.loyaltycontactoffercoupon_header_multiline_discounts));
                    foreach (var multilineDiscount in multilineDiscounts)
                    {
                        items.Add(multilineDiscount);
                    }
                }
            }

            NotifyDataSetChanged();
        }

        public override int GetItemViewType (int position)
        {
            var item = items[position];
            // Any string row is a header (0); everything else, here a PublishedOffer, is an offer
            // row (1). OnCreateViewHolder relies on exactly these two values.
            return item is string ? 0 : 1;
        }

        public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];

            if(item != null)
            {
                // Header rows just show the stored string as their title.
                if(holder is LoyaltyContactHeaderViewHolder)
                {
                    (holder as LoyaltyContactHeaderViewHolder).Title.Text = item.ToString();
                    return;
                }

                if (holder is LoyaltyContactOfferAndCouponViewHolder)
                {
                    var loyaltyContactOfferAndCouponViewHolder = holder as LoyaltyContactOfferAndCouponViewHolder;

                    // Non-coupon offers show the Use checkbox only when promotional; other types
                    // hide it and reset it to unchecked so a recycled holder does not keep an
                    // earlier row's tick.
                    if (item is PublishedOffer && (item as PublishedOffer).OfferCode != OfferCode.Coupons)
                    {
                        var offer = item as PublishedOffer;

                        loyaltyContactOfferAndCouponViewHolder.Title.Text = offer.Description;

                        loyaltyContactOfferAndCouponViewHolder.Subtitle.Text = offer.Details;

                        if (offer.OfferType == OfferType.Promotional)
                        {
                            loyaltyContactOfferAndCouponViewHolder.Use.Visibility = ViewStates.Visible;
                            loyaltyContactOfferAndCouponViewHolder.Use.Checked = offer.Selected;
                        }
                        else
                        {
                            loyaltyContactOfferAndCouponViewHolder.Use.Visibility = ViewStates.Gone;
                            loyaltyContactOfferAndCouponViewHolder.Use.Checked = false;
                        }
                    }
                    else if (item is PublishedOffer)
                    {
                        // Remaining PublishedOffer rows are coupons; they always show the checkbox
                        // with the coupon's current Selected value.
                        var coupon = item as PublishedOffer;

                        loyaltyContactOfferAndCouponViewHolder.Title.Text = coupon.Description;

                        loyaltyContactOfferAndCouponViewHolder.Subtitle.Text = coupon.Details;

                        loyaltyContactOfferAndCouponViewHolder.Use.Visibility = ViewStates.Visible;
                        loyaltyContactOfferAndCouponViewHolder.Use.Checked = coupon.Selected;
                    }
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;

            // GetItemViewType only returns 0 or 1, so one of these branches always runs and
            // viewHolder is not left null.
            if(viewType == 0)
            {
                var itemView = Utils.Utils.ViewUtils.Inflate (LayoutInflater.From (parent.Context), Resource.Layout.LoyaltyContactOfferAndCouponHeader, parent);

                viewHolder = new LoyaltyContactHeaderViewHolder(itemView);
            } 
            else if (viewType == 1)
            {
                var itemView = Utils.Utils.ViewUtils.Inflate (LayoutInflater.From (parent.Context), Resource.Layout.LoyaltyContactOfferAndCouponItem, parent);

                // Both callbacks look the row up in items by position at event time and ignore
                // anything that is not a PublishedOffer.
                viewHolder = new LoyaltyContactOfferAndCouponViewHolder(itemView, position => {

                        var publishedOffer = items[position];

                        if (publishedOffer is PublishedOffer)
                        {
                            publishedOfferSelected(publishedOffer as PublishedOffer);
                        }
                    }, (position, isChecked) => {

                        // Checkbox changes are stored on the PublishedOffer object itself rather
                        // than reported to the selected callback.
                        var publishedOffer = items[position];

                        if (publishedOffer is PublishedOffer)
                        {
                            (publishedOffer as PublishedOffer).Selected = isChecked;
                        }
                    });
            }

            return viewHolder;
        }

        public override int ItemCount
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Holder for section header rows; it has no click handling.
        /// </summary>
        public class LoyaltyContactHeaderViewHolder : RecyclerView.ViewHolder
        {
            public TextView Title { get; private set; }
            
            public LoyaltyContactHeaderViewHolder (View itemView) : base (itemView)
            {
                Title = itemView.FindViewById<TextView> (Resource.Id.textViewHeader);
            }
        }

        /// <summary>
        /// Holder for offer and coupon rows, listening both to taps on the whole row and to changes
        /// of the Use checkbox.
        /// </summary>
        public class LoyaltyContactOfferAndCouponViewHolder : RecyclerView.ViewHolder, View.IOnClickListener, global::Android.Widget.CompoundButton.IOnCheckedChangeListener
        {
            readonly Action<int> itemClicked;
            readonly Action<int, bool> itemChecked;

            public TextView Title { get; private set; }

            public TextView Subtitle { get; private set; }

            public CheckBox Use { get; private set; }

            public LoyaltyContactOfferAndCouponViewHolder (View itemView, Action<int> itemClicked, Action<int, bool> itemChecked) : base (itemView)
            {
                Title = itemView.FindViewById<TextView> (Resource.Id.textViewOfferTitle);

                Subtitle = itemView.FindViewById<TextView>(Resource.Id.textViewOfferDetails);

                Use = itemView.FindViewById<CheckBox>(Resource.Id.checkBox1);

                this.itemClicked = itemClicked;

                this.itemChecked = itemChecked;

                // Use.Checked assignments made in OnBindViewHolder also fire this listener
                // whenever they change the box's state.
                Use.SetOnCheckedChangeListener(this);

                itemView.SetOnClickListener(this);
            }

            public void OnCheckedChanged (CompoundButton buttonView, bool isChecked)
            {
                // Events for a row without a valid adapter position, such as one being removed,
                // are ignored.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    itemChecked(AdapterPosition, isChecked);
                }
            }

            public void OnClick(View v)
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    itemClicked(AdapterPosition);
                }
            }
        }
    }
}
