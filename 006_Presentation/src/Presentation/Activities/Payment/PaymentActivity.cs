/*
 * Drives payment of AppData.Transaction. On resume the totals and the suggested amount are
 * refreshed, and each pay button parses the amount field and asks TenderModel to add a tender of
 * its kind. An added tender is saved to history, any over-tender is given back as cash, and once
 * the transaction can be posted it is posted remotely. Success leads to a chain of non-cancellable
 * dialogs (print the receipt, else e-mail it, with retry prompts on failure), each ending in
 * StartNewTransaction. Only the terminal's store currencies are offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using Presentation.Activities.Base;
using Presentation.Activities.TenderLine;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Presentation.Activities.Payment
{
    /// <summary>
    /// Pays the open transaction with cash (change given back), card, a foreign currency at its exchange rate or the
    /// loyalty contact's points. When nothing is left to pay the sale is posted, its receipt printed or e-mailed, and a
    /// new transaction started.
    /// </summary>
    [Activity(Label = "@string/Payment", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class PaymentActivity : PosActivity, View.IOnClickListener
    {
        TransactionModel transactionModel;
        TenderModel tenderModel;
        CurrencyModel currencyModel;

        TextView loyaltyContact;
        TextView subtotal;
        TextView discount;
        TextView tax;
        TextView payment;
        TextView balance;
        EditText amount;
        Spinner currency;
        TextView currencyRate;
        View payPoints;

        /// <summary>
        /// Parallel to the currency spinner: a spinner position indexes this list.
        /// </summary>
        List<StoreTenderTypeCurrency> currencies;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            transactionModel = new TransactionModel(this);
            tenderModel = new TenderModel(this);
            currencyModel = new CurrencyModel(this);

            loyaltyContact = FindViewById<TextView>(Resource.Id.PaymentLoyaltyContact);
            subtotal = FindViewById<TextView>(Resource.Id.PaymentSubtotal);
            discount = FindViewById<TextView>(Resource.Id.PaymentDiscount);
            tax = FindViewById<TextView>(Resource.Id.PaymentTax);
            payment = FindViewById<TextView>(Resource.Id.PaymentPayment);
            balance = FindViewById<TextView>(Resource.Id.PaymentBalance);
            amount = FindViewById<EditText>(Resource.Id.PaymentAmount);
            currency = FindViewById<Spinner>(Resource.Id.PaymentCurrency);
            currencyRate = FindViewById<TextView>(Resource.Id.PaymentCurrencyRate);
            payPoints = FindViewById(Resource.Id.PaymentPayLoyaltyPoints);

            FindViewById(Resource.Id.PaymentPayCash).SetOnClickListener(this);
            FindViewById(Resource.Id.PaymentPayCard).SetOnClickListener(this);
            FindViewById(Resource.Id.PaymentPayCurrency).SetOnClickListener(this);
            payPoints.SetOnClickListener(this);

            var storeId = AppData.TerminalGetCurrent(this).Store.Id;
            // Only the currencies set up for the terminal's store are kept, and their ids become
            // the spinner entries.
            currencies = currencyModel.GetStoreTenderTypeCurrencies().Where(x => x.StoreId == storeId).ToList();
            currency.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, currencies.Select(x => x.Id).ToList());
            if (currencies.Count == 0)
            {
                // With no currencies the currency button is hidden, so OnClick never indexes the
                // empty list.
                FindViewById(Resource.Id.PaymentPayCurrency).Visibility = ViewStates.Gone;
            }
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.PaymentScreen);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Totals are refreshed on every resume as well as after each tender, so returning from
            // the tender-line screen shows current figures.
            UpdateTotals();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.TenderLineMenu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;

                case Resource.Id.MenuViewTenderLines:
                    var intent = new Intent();
                    intent.SetClass(this, typeof(TenderLineActivity));
                    StartActivity(intent);
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public void OnClick(View v)
        {
            decimal value;
            // Parsed with the current culture, the same one used when the field is prefilled.
            // Empty, unreadable, zero or negative input shows a toast and adds nothing.
            if (!decimal.TryParse(amount.Text, out value) || value <= 0)
            {
                Toast.MakeText(this, Resource.String.PaymentEnterAmount, ToastLength.Short).Show();
                return;
            }

            var transaction = AppData.Transaction;
            // Cash, card and points amounts are taken in the currency of the balance.
            var storeCurrency = transaction.BalanceAmount.Currency;
            bool added = false;

            switch (v.Id)
            {
                case Resource.Id.PaymentPayCash:
                    added = tenderModel.AddCashTender(transaction, new Money(value, storeCurrency));
                    break;

                case Resource.Id.PaymentPayCard:
                    added = tenderModel.AddCardTender(transaction, new Money(value, storeCurrency));
                    break;

                case Resource.Id.PaymentPayCurrency:
                    var currencyCode = currencies[currency.SelectedItemPosition].Id;
                    // The foreign amount is passed as a bare value together with that currency and
                    // its exchange rate.
                    added = tenderModel.AddCurrencyTender(transaction, value, currencyModel.GetCurrency(currencyCode), currencyModel.GetCurrencyExchRate(currencyCode));
                    break;

                case Resource.Id.PaymentPayLoyaltyPoints:
                    // Points are valued in the store currency, using that currency's own exchange
                    // rate.
                    added = tenderModel.AddPointTender(transaction, new Money(value, storeCurrency), storeCurrency, currencyModel.GetCurrencyExchRate(storeCurrency.Id));
                    break;
            }

            // When the model reports no tender added, nothing is saved and the screen stays as it
            // is.
            if (added)
            {
                TenderAdded();
            }
        }

        /// <summary>
        /// Keeps the new tender line in the tender history, gives back what was over-tendered, and posts the sale
        /// once it is paid.
        /// </summary>
        void TenderAdded()
        {
            var transaction = AppData.Transaction;
            // Takes the last tender line as the one just added.
            transactionModel.SaveTenderToHistory(transaction, transaction.TenderLines.Last());

            MelriVik.Mobile.POS.Core.Domain.Payments.Payment changeBack = null;
            // Example: with 7.50 due and 10.00 cash given, the transaction is over-tendered;
            // CashBack adds the 2.50 change as a further line, which is saved to history too.
            if (transaction.GetStatus() == TransactionStatus.OverTendered)
            {
                changeBack = tenderModel.CashBack(transaction);
                transactionModel.SaveTenderToHistory(transaction, transaction.TenderLines.Last());
            }

            UpdateTotals();

            // Checked after the cash back, because the change line is what can bring the
            // transaction to a postable state.
            if (transaction.GetStatus() == TransactionStatus.CanBePosted)
            {
                // Posting runs remotely; on success the receipt prompt opens, carrying the
                // change-back payment so its amount can be shown.
                transactionModel.PostRetailTransactionRemotely(() => AskPrintReceipt(changeBack), exception => { }, true);
            }
        }

        void UpdateTotals()
        {
            var transaction = AppData.Transaction;
            var decimalFormat = DecimalUtils.GetDecimalFormat(this);

            subtotal.Text = transaction.GrossAmountWithTax.RoundForDisplay(true, decimalFormat);
            discount.Text = transaction.DiscountAmountWithTax.RoundForDisplay(true, decimalFormat);
            tax.Text = transaction.TaxAmount.RoundForDisplay(true, decimalFormat);
            payment.Text = transaction.PaymentAmount.RoundForDisplay(true, decimalFormat);
            balance.Text = transaction.BalanceAmount.RoundForDisplay(true, decimalFormat);
            // Prefills the rest to pay, never below zero: a balance of -2.50 shows "0.00".
            amount.Text = Math.Max(transaction.BalanceAmount.Value, 0).ToString("0.00");

            if (currencies.Count > 0)
            {
                var currencyCode = currencies[currency.SelectedItemPosition].Id;
                var factor = currencyModel.GetCurrencyExchRate(currencyCode).CurrencyFactor;
                // Example: a balance of 10.00 with a factor of 1.1 shows 11.00 in the selected
                // currency, rounded to two places.
                currencyRate.Text = string.Format(GetString(Resource.String.PaymentCurrencyRate), transaction.BalanceAmount.Currency.Id, factor, currencyCode,
                    Math.Round(transaction.BalanceAmount.Value * factor, 2).ToString("0.00"));
            }

            var contact = transaction.LoyaltyContact;
            // An UnknownLoyaltyContact counts as no contact, so its name and the points button are
            // hidden.
            if (contact != null && !(contact is UnknownLoyaltyContact))
            {
                loyaltyContact.Text = contact.Name + " - " + string.Format(GetString(Resource.String.AvailablePoints), contact.FormatPoints(decimalFormat));
                loyaltyContact.Visibility = ViewStates.Visible;
                payPoints.Visibility = ViewStates.Visible;
            }
            else
            {
                loyaltyContact.Visibility = ViewStates.Gone;
                payPoints.Visibility = ViewStates.Gone;
            }
        }

        void AskPrintReceipt(MelriVik.Mobile.POS.Core.Domain.Payments.Payment changeBack)
        {
            var message = GetString(Resource.String.PaymentPrintReceiptPromptMessage);
            if (changeBack != null)
            {
                // The change-back amount has its sign flipped for display, so -2.50 reads as 2.50;
                // this line goes above the print prompt.
                message = string.Format(GetString(Resource.String.PaymentChangeBack), new Money(-changeBack.Amount.Value, changeBack.Amount.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(this)))
                    + System.Environment.NewLine + message;
            }

            var builder = new AlertDialog.Builder(this);
            // Cannot be dismissed: the user must choose printing or the e-mail path, and both lead
            // to StartNewTransaction.
            builder.SetCancelable(false);
            builder.SetTitle(GetString(Resource.String.PaymentPrintReceiptPromptTitle));
            builder.SetMessage(message);
            builder.SetPositiveButton(Resource.String.Yes, delegate { PrintReceipt(); });
            builder.SetNegativeButton(Resource.String.No, delegate { AskEmailReceipt(); });
            builder.Show();
        }

        void PrintReceipt()
        {
            // A successful print shows the printer's name and starts a new transaction; a failure
            // offers a retry that calls this method again.
            transactionModel.PrintTransactionReceipt(AppData.Transaction,
                printerName =>
                {
                    Toast.MakeText(this, string.Format(GetString(Resource.String.PaymentReceiptPrinted), printerName), ToastLength.Long).Show();
                    StartNewTransaction();
                },
                () => AskTryAgain(Resource.String.PaymentPrintReceiptTryAgain, PrintReceipt));
        }

        void AskEmailReceipt()
        {
            var contact = AppData.Transaction.LoyaltyContact;
            var dialog = new EditTextDialog(this, GetString(Resource.String.PaymentEmailReceiptPromptTitle), GetString(Resource.String.PaymentEmailReceiptPromptMessage),
                email => transactionModel.EmailReceipt(email, AppData.Transaction, StartNewTransaction, () => AskTryAgain(Resource.String.PaymentEmailReceiptTryAgain, AskEmailReceipt)),
                -1, StartNewTransaction, Resource.String.PaymentDontSent);
            // Prefilled with the contact's e-mail only for a real loyalty contact; otherwise left
            // empty.
            dialog.EditTextText = contact != null && !(contact is UnknownLoyaltyContact) ? contact.Email : "";
            dialog.Show();
        }

        void AskTryAgain(int messageId, Action tryAgain)
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetCancelable(false);
            builder.SetMessage(messageId);
            // Yes reruns the step that failed, so retries can repeat until it succeeds or No is
            // chosen; No starts a new transaction.
            builder.SetPositiveButton(Resource.String.Yes, delegate { tryAgain(); });
            builder.SetNegativeButton(Resource.String.No, delegate { StartNewTransaction(); });
            builder.Show();
        }

        /// <summary>
        /// The sale is done: a new, empty transaction takes its place and the sales screen shows it.
        /// </summary>
        void StartNewTransaction()
        {
            // The finished transaction is cleared before the new one is created. The broadcast
            // lets the screens listening for it show the new transaction, and then this screen
            // closes.
            AppData.Transaction = null;
            transactionModel.CreateRetailTransaction();
            BroadcastUtils.SendBroadcast(this, Constants.IntentActionTransactionUpdated);
            Finish();
        }
    }
}
