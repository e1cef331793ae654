/*
 * Shows tender lines with their tender type name and payment amount, marking the voided ones. A
 * tap reported by a row's holder asks TenderModel to void that line on AppData.Transaction, and
 * when the model invokes its completion callback the adapter rebinds every row from the list it
 * already holds. The list itself is supplied only through SetItems.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    class TenderLineAdapter : RecyclerView.Adapter
    {
        private List<TenderLine> items;
        private TenderModel tenderModel;

        public TenderLineAdapter(Context context)
        {
            // The model is used only for voiding tender lines and is built from the context given
            // here.
            this.tenderModel = new TenderModel(context, null);
        }

        public void SetItems(List<TenderLine> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            TenderLine item = items[position];
            TenderLineViewHolder viewHolder = (holder as TenderLineViewHolder);
            if (item != null && viewHolder != null)
            {
                // The title is the tender type name and the payment amount, rounded for display
                // with the decimal format taken from the view's context, joined by " - ".
                viewHolder.ItemTitle.Text = item.Payment.TenderType.Name + " - " + item.Payment.Amount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(viewHolder.ItemTitle.Context));

                // Both branches set the label, Enabled state and background, because holders are
                // reused; a voided line gets a disabled ItemVoided view so it cannot be voided
                // again from this row.
                if (item.Voided)
                {
                    viewHolder.ItemVoided.Text = viewHolder.ItemVoided.Context.Resources.GetString(Resource.String.RetailPos_Voided);
                    viewHolder.ItemVoided.Enabled = false;
                    viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.displaybox_bg_highlight_voided);
                }
                else
                {
                    viewHolder.ItemVoided.Text = viewHolder.ItemVoided.Context.Resources.GetString(Resource.String.RetailPos_VoidTendertype);
                    viewHolder.ItemVoided.Enabled = true;
                    viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.displaybox_bg_highlight);
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new TenderLineViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.list_item_payment, parent, true),
                position =>
                {
                    // The holder's position indexes the current list. NotifyDataSetChanged runs
                    // only when the model invokes the completion callback, not right after the
                    // request.
                    TenderLine tenderLine = items[position];
                    tenderModel.VoidTenderLine(AppData.Transaction, tenderLine, () =>
                    {
                        NotifyDataSetChanged();
                    });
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
}
