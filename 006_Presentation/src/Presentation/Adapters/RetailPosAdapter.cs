/*
 * Feeds a RecyclerView with the current sale, read straight from AppData.Transaction: an optional
 * header row for the loyalty contact or customer, then the sale lines in descending GetSaleLine
 * index order. ItemCount, GetItemViewType, GetItem and the sale-row click handler all shift
 * positions by one when a contact or customer is present, so they must stay in step.
 * OnCreateViewHolder picks the holder by view type and routes taps to the two listeners.
 * OnBindViewHolder fills either a sale row (price, quantity, discount, variant, image) or the
 * header row. The adapter keeps no copy of the transaction, so each count and bind reflects its
 * state at that moment.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Customers.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using System;
using System.Linq;

namespace Presentation.Adapters
{
    public class RetailPosAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Receives the GetSaleLine index of the tapped row, not the adapter position;
        /// OnCreateViewHolder does the conversion.
        /// </summary>
        private Action<int> itemClickedListener;
        /// <summary>
        /// Invoked with no arguments when the contact or customer header row is tapped.
        /// </summary>
        private Action loyaltyContactClickedListener;
        /// <summary>
        /// Used only to fetch item images while binding sale rows; it is built from the context
        /// given to the constructor.
        /// </summary>
        private RetailItemModel itemModel;

        public RetailPosAdapter(Context context, Action<int> itemClickedListener, Action loyaltyContactClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
            this.loyaltyContactClickedListener = loyaltyContactClickedListener;
            this.itemModel = new RetailItemModel(context);
        }

        /// <summary>
        /// Counts the published offers flagged Selected on the loyalty contact. It returns 0 when
        /// there is no contact or its offer list is null or empty, so a customer without a loyalty
        /// contact always gives 0.
        /// </summary>
        private int SelectedCouponCount()
        {
            int count = 0;

            if (AppData.Transaction.LoyaltyContact != null && AppData.Transaction.LoyaltyContact.PublishedOffers != null && AppData.Transaction.LoyaltyContact.PublishedOffers.Count > 0)
            {
                count += AppData.Transaction.LoyaltyContact.PublishedOffers.Count(x => x.Selected);
            }

            return count;
        }

        /// <summary>
        /// Decides whether row 0 is the header row, which shifts every sale row down by one.
        /// </summary>
        private bool HasLoyaltyContactOrCustomer()
        {
            return AppData.Transaction.LoyaltyContact != null || AppData.Transaction.Customer != null;
        }

        public override int ItemCount
        {
            get
            {
                // Add one if we have a selected loyalty contact or customer
                int count = AppData.Transaction.NumberOfSaleLines;
                // Example: 3 sale lines plus a customer give 4 rows, while 3 sale lines with
                // neither give 3.
                if (HasLoyaltyContactOrCustomer())
                {
                    count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Only position 0 can be type 1, and only while a contact or customer exists;
        /// OnCreateViewHolder handles exactly these two values.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            // If we have a selected loyalty contact or customer then set the first item viewtype to it
            if (position == 0 && HasLoyaltyContactOrCustomer())
            {
                return 1; // Loyalty contact type
            }
            return 0; // Sale line item type
        }

        /// <summary>
        /// Counts down from NumberOfSaleLines, so the first sale row asks for index N and the last
        /// for index 1. Example with N = 3 and a customer: position 0 gives null for the header,
        /// and positions 1, 2 and 3 become 0, 1 and 2 after the decrement and ask for 3, 2 and 1.
        /// Without a contact or customer, positions 0, 1 and 2 ask for 3, 2 and 1 directly.
        /// </summary>
        public SaleLine GetItem(int position)
        {
            if (HasLoyaltyContactOrCustomer())
            {
                // Loyalty contact or customer item is the first item
                if (position == 0)
                {
                    return null;
                }

                // Reduce position by one when we have a loyalty contact or customer as the first item
                position--;
                return AppData.Transaction.GetSaleLine(AppData.Transaction.NumberOfSaleLines - position);
            }
            return AppData.Transaction.GetSaleLine(AppData.Transaction.NumberOfSaleLines - position);
        }

        /// <summary>
        /// Dispatches on the holder's class rather than on the view type, so the holder built in
        /// OnCreateViewHolder decides which branch fills it.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is SaleLineViewHolder)
            {
                var viewHolder = holder as SaleLineViewHolder;

                SaleLine saleLine = GetItem(position);
                // GetItem returns null for the header position; this guard also stops binding if
                // GetSaleLine yields null.
                if (saleLine == null)
                {
                    return;
                }

                // Voided tag
                if (saleLine.Voided)
                {
                    // A voided line shows the voided label in place of its amount, on the voided
                    // background.
                    viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.displaybox_bg_highlight_voided);
                    viewHolder.ItemPrice.Text = viewHolder.ItemPrice.Context.Resources.GetString(Resource.String.RetailPos_Voided);
                }
                else
                {
                    viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.displaybox_bg_highlight);
                    // Otherwise the net amount including tax is shown, rounded for display with
                    // the decimal format taken from the view's context.
                    viewHolder.ItemPrice.Text = saleLine.NetAmountWithTax.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(viewHolder.ItemPrice.Context));
                }

                // Return lines prefix the quantity with a minus sign and use the voided colour;
                // for example, quantity 2 fills the RetailPos_Qty format with "-2".
                if (saleLine.IsReturnLine)
                {
                    viewHolder.ItemQty.Text = string.Format(viewHolder.ItemQty.Context.GetString(Resource.String.RetailPos_Qty), "-" + saleLine.Quantity);
                    viewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemQty.Context, Resource.Color.sale_line_voided)));
                }
                else
                {
                    viewHolder.ItemQty.Text = string.Format(viewHolder.ItemQty.Context.GetString(Resource.String.RetailPos_Qty), saleLine.Quantity);
                    viewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemQty.Context, Resource.Color.sale_line)));
                }

                // The price colour is decided apart from the quantity colour because a voided line
                // that is not a return still gets the voided price colour.
                if (saleLine.Voided || saleLine.IsReturnLine)
                {
                    viewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemPrice.Context, Resource.Color.sale_line_voided)));
                }
                else
                {
                    viewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemPrice.Context, Resource.Color.sale_line)));
                }

                // Both branches set Visibility because holders are reused; a zero discount hides
                // the line rather than showing a zero amount.
                if (saleLine.DiscountAmountWithTax.Value == 0)
                {
                    viewHolder.ItemDiscount.Visibility = ViewStates.Gone;
                }
                else
                {
                    viewHolder.ItemDiscount.Visibility = ViewStates.Visible;
                    viewHolder.ItemDiscount.Text = string.Format(viewHolder.ItemDiscount.Context.GetString(Resource.String.RetailPos_Description_Line3), saleLine.DiscountAmountWithTax.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(viewHolder.ItemDiscount.Context)));
                }

                // Name, variant and image are written only when the line has an item.
                if (saleLine.Item != null)
                {
                    viewHolder.ItemName.Text = saleLine.Item.Description;

                    // Only a RetailItem with a SelectedVariant shows the variant row, using that
                    // variant's ToString text; any other item hides it.
                    if (saleLine.Item is RetailItem && (saleLine.Item as RetailItem).SelectedVariant != null)
                    {
                        viewHolder.ItemVariant.Visibility = ViewStates.Visible;
                        viewHolder.ItemVariant.Text = (saleLine.Item as RetailItem).SelectedVariant.ToString();
                    }
                    else
                    {
                        viewHolder.ItemVariant.Visibility = ViewStates.Gone;
                    }

                    // The tag is reset and the image emptied first, so a recycled holder does not
                    // keep showing the previous line's picture while the new one loads.
                    viewHolder.Image.Tag = string.Empty;
                    ImageUtils.ClearImageView(viewHolder.Image);

                    viewHolder.Image.Tag = saleLine.Item.Id; // Make sure it only updates with correct photo
                    int imageSize = 100;
                    // The success callback decodes the image and applies it only if the holder's
                    // tag still equals this item's id, so a holder rebound to another line
                    // meanwhile ignores the late result.
                    itemModel.ImageGetByRetailItemId(saleLine.Item.Id,
                        new ImageSize(imageSize, imageSize),
                        async (itemImage, crossfade) =>
                        {
                            Bitmap image = await ImageUtils.DecodeImageAsync(itemImage.Image);
                            // saleLine is the line captured when this bind ran; after a rebind,
                            // the tag holds the newer item's id or is empty, and the check fails.
                            if (viewHolder != null && viewHolder.Image != null && viewHolder.Image.Tag.ToString() == saleLine.Item.Id)
                            {
                                viewHolder.Image.Tag = string.Empty; // Make sure we don't do two set of the image

                                viewHolder.Image.SetImageDrawable(new ImageUtils.CircleDrawable(image));
                            }
                        },
                        () =>
                        {
                            // The second callback leaves the image empty and resets the tag only
                            // if the holder still belongs to this item.
                            if (viewHolder.Image.Tag.ToString() == saleLine.Item.Id)
                            {
                                viewHolder.Image.Tag = string.Empty; // Make sure we don't do two set of the image
                            }
                        });
                }
            } else if (holder is ContactViewHolder)
            {
                var viewHolder = holder as ContactViewHolder;
                // A loyalty contact takes priority over a customer; when both are set, only the
                // contact and its coupon count are shown.
                if (AppData.Transaction.LoyaltyContact != null)
                {
                    var numCoupons = SelectedCouponCount();
                    // An UnknownLoyaltyContact shows a fixed label. Any other contact shows its
                    // name, then its points formatted through the AvailablePoints string.
                    if (AppData.Transaction.LoyaltyContact is UnknownLoyaltyContact)
                    {
                        viewHolder.ItemTitle.Text = viewHolder.ItemTitle.Context.GetString(Resource.String.order_coupons_unknown_contact);
                    }
                    else
                    {
                        viewHolder.ItemTitle.Text = AppData.Transaction.LoyaltyContact.Name + " - " + string.Format(viewHolder.ItemTitle.Context.GetString(Resource.String.AvailablePoints), AppData.Transaction.LoyaltyContact.FormatPoints(DecimalUtils.GetDecimalFormat(viewHolder.ItemTitle.Context)));
                    }

                    // The coupon line appears only when at least one published offer is selected.
                    if (numCoupons > 0)
                    {
                        viewHolder.ItemCoupons.Visibility = ViewStates.Visible;
                        viewHolder.ItemCoupons.Text = string.Format(viewHolder.ItemCoupons.Context.GetString(Resource.String.SelectedCoupons), numCoupons);
                    }
                    else
                    {
                        viewHolder.ItemCoupons.Visibility = ViewStates.Gone;
                    }
                } else if (AppData.Transaction.Customer != null)
                {
                    // An UnknownCustomer shows a fixed label and any other customer its name; the
                    // coupon line is hidden because selected coupons are counted only for a
                    // loyalty contact.
                    if (AppData.Transaction.Customer is UnknownCustomer)
                    {
                        viewHolder.ItemTitle.Text = viewHolder.ItemTitle.Context.GetString(Resource.String.unknown_customer);
                    }
                    else
                    {
                        viewHolder.ItemTitle.Text = AppData.Transaction.Customer.Name;
                    }

                    viewHolder.ItemCoupons.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Returns null for any view type other than 0 or 1; GetItemViewType produces only those
        /// two.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;
            if (viewType == 0)
            {
                // Sale line view holder
                viewHolder = new SaleLineViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.list_item_retail_cart, parent, true), position =>
                {
                    // Rechecks the offset at tap time and converts the adapter position into the
                    // same GetSaleLine index that GetItem uses. Example with 3 sale lines and a
                    // customer: tapping position 1 gives 3 - 1 + 1 = 3, the line shown in that
                    // row. Without a contact or customer, position 0 gives 3 - 0 + 0 = 3.
                    int modifier = 0;
                    if (HasLoyaltyContactOrCustomer())
                    {
                        modifier = 1;
                    }
                    int transactionLinePosition = AppData.Transaction.NumberOfSaleLines - position + modifier;
                    itemClickedListener.Invoke(transactionLinePosition);
                });
            } else if (viewType == 1)
            {
                // Loyalty contact view holder
                viewHolder = new ContactViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.list_item_loyalty_contact, parent, true), () =>
                {
                    loyaltyContactClickedListener.Invoke();
                });
            }

            return viewHolder;
        }
    }

    /// <summary>
    /// Holds the views of one sale row; the adapter writes into the public view properties, and
    /// taps are reported as adapter positions.
    /// </summary>
    public class SaleLineViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        public TextView ItemName { get; private set; }
        public TextView ItemQty { get; private set; }
        public TextView ItemPrice { get; private set; }
        public TextView ItemVariant { get; private set; }
        public TextView ItemDiscount { get; private set; }

        public ImageView Image { get; private set; }

        private Action<int> itemClicked;

        public SaleLineViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.linedescription);
            ItemQty = itemView.FindViewById<TextView>(Resource.Id.itemQty);
            ItemPrice = itemView.FindViewById<TextView>(Resource.Id.linetotal);
            ItemVariant = itemView.FindViewById<TextView>(Resource.Id.linevariants);
            ItemDiscount = itemView.FindViewById<TextView>(Resource.Id.linediscount);

            Image = itemView.FindViewById<ImageView>(Resource.Id.retailCartImage);

            this.itemClicked = itemClicked;
            itemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // AdapterPosition is NoPosition when the holder is not tied to a current item, for
            // example during removal, and such taps are dropped.
            if (AdapterPosition != RecyclerView.NoPosition)
            {
                itemClicked.Invoke(AdapterPosition);
            }
        }
    }

    /// <summary>
    /// Header row holder; taps are forwarded without a position because the adapter produces at
    /// most one header row.
    /// </summary>
    public class ContactViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        public TextView ItemTitle { get; private set; }
        public TextView ItemCoupons { get; private set; }

        private Action itemClicked;

        public ContactViewHolder(View itemView, Action itemClicked) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.loyalty_contact_title);
            ItemCoupons = itemView.FindViewById<TextView>(Resource.Id.loyalty_contact_coupons);

            this.itemClicked = itemClicked;
            itemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            itemClicked.Invoke();
        }
    }
}
