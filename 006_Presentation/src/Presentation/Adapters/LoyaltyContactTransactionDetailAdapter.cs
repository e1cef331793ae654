/*
 * Shows the details of one transaction as a list: one row per sale line, followed by four summary
 * rows for subtotal and tax, total, discount, and tenders. SetItems flattens the transaction into
 * a single list of objects. Sale lines come first, and each summary group is added as a list of
 * description/amount pairs, with every amount formatted in the current terminal's store currency.
 * GetItemViewType picks the row layout from each object's type, and OnCreateViewHolder inflates
 * the matching holder. OnBindViewHolder fills it, stacking each summary group's lines into two
 * multi-line texts.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class LoyaltyContactTransactionDetailAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Used for strings, the current terminal, tender lookup and the number format; the runtime
        /// constructor below does not set it.
        /// </summary>
        private Context context;
        /// <summary>
        /// Holds sale-line objects and summary groups side by side. The runtime type of each entry
        /// decides its view type, so anything added here must be a sale line or a list of total
        /// lines.
        /// </summary>
        private List<object> items = new List<object>();
        
        public LoyaltyContactTransactionDetailAdapter(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses when it wraps an existing Java object; it leaves
        /// context null.
        /// </summary>
        public LoyaltyContactTransactionDetailAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetItems(TransactionForStaticDisplay transaction)
        {
            var tenderModel = new TenderModel(context);
            
            // Clearing first makes repeated calls replace the content instead of appending a
            // second copy of the lines and totals.
            items.Clear();
            
            foreach (var item in transaction.SaleLines)
            {
                items.Add(item);
            }
            
            // The currency comes from the current terminal's store, not from the transaction, and
            // every amount in the summary groups is formatted with it.
            var currency = AppData.TerminalGetCurrent(context).Store.Currency;

            var subtotalAndTaxLines = new List<LoyaltyContactTransactionDetailTotalLine>();
            var totalLines = new List<LoyaltyContactTransactionDetailTotalLine>();
            var discountLines = new List<LoyaltyContactTransactionDetailTotalLine>();
            var tenderLines = new List<LoyaltyContactTransactionDetailTotalLine>();
            
            // Each group becomes one row, so subtotal and tax share a row as two stacked lines,
            // while total and discount get a row each.
            subtotalAndTaxLines.Add(new LoyaltyContactTransactionDetailTotalLine{Description = context.GetString(Resource.String.Subtotal_Title), Amount = new Money(transaction.NetAmount, currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(context))});
            subtotalAndTaxLines.Add(new LoyaltyContactTransactionDetailTotalLine{Description = context.GetString(Resource.String.Tax_Title), Amount = new Money(transaction.VatAmount, currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(context))});
            totalLines.Add(new LoyaltyContactTransactionDetailTotalLine{Description = context.GetString(Resource.String.Total_Title), Amount = new Money(transaction.Amount, currency).RoundForDisplay(true,DecimalUtils.GetDecimalFormat(context))});
            discountLines.Add(new LoyaltyContactTransactionDetailTotalLine{ Description = context.GetString(Resource.String.Discount_Title), Amount = new Money(transaction.DiscountAmount, currency).RoundForDisplay(true,DecimalUtils.GetDecimalFormat(context))});
            // One tender line per payment, described by the tender type name plus a colon, or by
            // the generic Other title when no tender type matches the id. With no tender lines the
            // group stays empty and still yields a row with blank texts.
            foreach (var item in transaction.TenderLines)
            {
                var tender = tenderModel.GetTenderTypeById(item.TenderTypeId.ToString());
                tenderLines.Add(new LoyaltyContactTransactionDetailTotalLine
                {
                    Description = tender != null ? tender.Name + ":" : context.GetString(Resource.String.Other_Title),
                    Amount = new Money(item.Amount, currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(context)),
                });
            }
                
            // The order of these adds fixes the on-screen order of the summary rows after the sale
            // lines.
            items.Add(subtotalAndTaxLines);
            items.Add(totalLines);
            items.Add(discountLines);
            items.Add(tenderLines);
            
            NotifyDataSetChanged();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;
            
            // Type 0 is a sale line and type 1 is a summary group, matching GetItemViewType.
            if (viewType == 0)
            {
                viewHolder = new LoyaltyContactTransactionDetailViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemLoyaltyContactTransactionDetail, parent, true));
            }
            else if (viewType == 1)
            {
                viewHolder = new LoyaltyContactTransactionDetailTotalViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemLoyaltyContactTransactionDetailTotal, parent, true));
            }
            
            return viewHolder;
        }

        public override int ItemCount => items == null ? 0 : items.Count;

        /// <summary>
        /// Anything that is not a sale line, which means every summary group, maps to type 1.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return items[position] is TransactionForStaticDisplaySaleLine ? 0 : 1;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Looked up on every bind, so sale-line amounts use the same currency as the totals
            // built in SetItems.
            var currency = AppData.TerminalGetCurrent(context).Store.Currency;
            
            var item = items[position];
            // Both the item type and the holder type are checked, so a mismatched pair leaves the
            // row unbound instead of failing on a cast.
            if (item is TransactionForStaticDisplaySaleLine && holder is LoyaltyContactTransactionDetailViewHolder)
            {
                var viewHolder = holder as LoyaltyContactTransactionDetailViewHolder;
                var transactionSaleLine = item as TransactionForStaticDisplaySaleLine;

                viewHolder.ItemTitle.Text = transactionSaleLine.Item.Description;
                viewHolder.ItemQty.Text = transactionSaleLine.Quantity.ToString();
                viewHolder.ItemTotal.Text = new Money(transactionSaleLine.Amount, currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(context));

                // The variant text appears only when there is a selected variant with a non-empty
                // first dimension; otherwise the view is collapsed and takes no space.
                if (transactionSaleLine.Item.SelectedVariant == null ||
                    string.IsNullOrEmpty(transactionSaleLine.Item.SelectedVariant.VariantDimension1))
                {
                    viewHolder.ItemVariant.Visibility = ViewStates.Gone;
                }
                else
                {
                    viewHolder.ItemVariant.Visibility = ViewStates.Visible;
                    viewHolder.ItemVariant.Text = transactionSaleLine.Item.SelectedVariant.ToString();
                }

                // Show or hide discount if there is any.
                if (transactionSaleLine.DiscountAmount > 0)
                {
                    viewHolder.ItemDiscount.Visibility = ViewStates.Visible;
                    // The formatted discount amount is passed as the format argument of the
                    // Discount_Format string.
                    viewHolder.ItemDiscount.Text = string.Format(viewHolder.ItemDiscount.Context.GetString(Resource.String.Discount_Format),new Money(transactionSaleLine.DiscountAmount, currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(context)));
                }
                else
                {
                    // Reached for zero or negative discounts; setting Gone also resets a recycled
                    // row that last showed a discount.
                    viewHolder.ItemDiscount.Visibility = ViewStates.Gone;
                }
            }
            else if (item is List<LoyaltyContactTransactionDetailTotalLine> && holder is LoyaltyContactTransactionDetailTotalViewHolder)
            {
                var viewHolder = holder as LoyaltyContactTransactionDetailTotalViewHolder;
                var lines = item as List<LoyaltyContactTransactionDetailTotalLine>;
                
                var description = string.Empty;
                var amount = string.Empty;
                
                // Descriptions and amounts are built in parallel so that line n of each text
                // belongs together. For example, lines A and B produce A, newline, B, newline in
                // the description text, with their amounts laid out the same way.
                foreach (var totalLine in lines)
                {
                    description += totalLine.Description + Environment.NewLine;
                    amount += totalLine.Amount + Environment.NewLine;
                }

                // TrimEnd strips the trailing newline characters the loop leaves, so the example
                // becomes A, newline, B with no empty last line.
                viewHolder.ItemDescription.Text = description.TrimEnd(Environment.NewLine.ToCharArray());
                viewHolder.ItemAmount.Text = amount.TrimEnd(Environment.NewLine.ToCharArray());
            }
        }
    }

    /// <summary>
    /// One line inside a summary group; Amount already holds formatted display text, not a number.
    /// </summary>
    public class LoyaltyContactTransactionDetailTotalLine
    {
        public string Description { get; set; }
        public string Amount { get; set; }
    }

    /// <summary>
    /// Holder for a summary group row, with one text for all descriptions and one for all amounts,
    /// kept line-aligned.
    /// </summary>
    public class LoyaltyContactTransactionDetailTotalViewHolder : RecyclerView.ViewHolder {
        public TextView ItemDescription { get; private set; }
        public TextView ItemAmount { get; private set; }

        public LoyaltyContactTransactionDetailTotalViewHolder(View itemView) : base(itemView)
        {
            ItemDescription = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionDetailTotalDescription);
            ItemAmount = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionDetailTotalAmount);
        }
    }

    /// <summary>
    /// Holder for a sale-line row, with description, quantity and amount texts plus optional
    /// variant and discount texts.
    /// </summary>
    public class LoyaltyContactTransactionDetailViewHolder : RecyclerView.ViewHolder {
        public TextView ItemTitle { get; private set; }

        public TextView ItemQty { get; private set; }

        public TextView ItemTotal { get; private set; }

        public TextView ItemVariant { get; private set; }

        public TextView ItemDiscount { get; private set; }

        public LoyaltyContactTransactionDetailViewHolder(View itemView) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionDetailTitle);
            ItemQty = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionDetailQty);
            ItemTotal = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionDetailTotal);
            ItemVariant = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionDetailVariant);
            ItemDiscount = itemView.FindViewById<TextView>(Resource.Id.itemLoyaltyContactTransactionDetailDiscount);
        }
    }
}
