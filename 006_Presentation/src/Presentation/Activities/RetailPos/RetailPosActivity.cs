/*
 * Shows the running retail basket and the drawer actions that act on it. PosTotalFragment fills
 * its item count, discount, tax and balance labels from AppData.Transaction. It refreshes them on
 * resume and on transaction broadcasts, which it receives only while registered with its
 * PosActivity host between OnResume and OnPause. Its pay button opens PaymentActivity.
 * RetailPosActivity hosts RetailPosFragment and builds drawer entries whose ActionType values are
 * PosActionTypes cast to int. Selecting an entry starts a numpad, search or tender screen or calls
 * TransactionModel, and numpad results come back through OnActivityResult as a total discount.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

using DordaVia.Common.Util;

using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Domain.Hints;

using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyOrCustomer;
using Presentation.Activities.Numpad;
using Presentation.Activities.Payment;
using Presentation.Activities.PluMenu;
using Presentation.Activities.RetailHome;
using Presentation.Activities.RetailItemDetail;
using Presentation.Activities.RetailItemSearch;
using Presentation.Activities.TenderLine;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.RetailPos
{
	public class PosTotalFragment : PosFragment, IBroadcastObserver, View.IOnClickListener
	{
		/// <summary>
		/// These labels are assigned in OnCreateView and written by UpdateTotals, so UpdateTotals
		/// must not run before the view is created.
		/// </summary>
		TextView items;
		TextView discount;
		TextView tax;
		TextView total;
		/// <summary>
		/// Marker made visible or gone according to the transaction's IsDirty flag.
		/// </summary>
		View approx;
		/// <summary>
		/// Created in OnCreateView and used in OnResume to show the pay hint.
		/// </summary>
		HintModel hintModel;

		public static PosTotalFragment NewInstance()
		{
			return new PosTotalFragment();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The hint model must exist before OnResume calls ShowHint on it.
			hintModel = new HintModel(Activity);
			var view = ViewUtils.Inflate(inflater, Resource.Layout.pos_total_fragment, null, true);

			items = view.FindViewById<TextView>(Resource.Id.pos_total_items);
			discount = view.FindViewById<TextView>(Resource.Id.pos_total_discount);
			tax = view.FindViewById<TextView>(Resource.Id.pos_total_tax);
			total = view.FindViewById<TextView>(Resource.Id.pos_total_total);

			approx = view.FindViewById(Resource.Id.pos_total_approx);

			// The fragment is the click listener for the pay button, and OnClick picks the action
			// by view id.
			view.FindViewById(Resource.Id.pos_total_pay).SetOnClickListener(this);

			return view;
		}

		public override void OnResume ()
		{
			base.OnResume ();

			// Totals are refreshed on every resume because broadcasts sent while paused are not
			// delivered here; the observer is removed in OnPause.
			UpdateTotals();

			// The observer is registered only when the host is a PosActivity, matching the removal
			// in OnPause; with any other host the totals change only on resume.
			if ((Activity) is PosActivity)
				(Activity as PosActivity).AddObserver(this);
			// Anchors a FirstTime-type hint on the total label; HintModel decides whether it
			// actually appears.
			hintModel.ShowHint(Activity, Hint.HintTypes.FirstTime, total, Resource.String.hint_pay_title, Resource.String.hint_pay_message, true);
		}

		public override void OnPause ()
		{
			if ((Activity) is PosActivity)
				(Activity as PosActivity).RemoveObserver(this);

			base.OnPause ();
		}

		/// <summary>
		/// Only the transaction-updated and item-added actions refresh the totals; every other
		/// action is ignored.
		/// </summary>
		public void BroadcastReceived (Intent intent)
		{
			switch (intent.Action)
			{
				case Constants.IntentActionTransactionUpdated:
				case Constants.IntentActionRetailItemAddedToTransaction:
					UpdateTotals ();
					break;
			}
		}

		void UpdateTotals ()
		{
			// With no transaction the method returns early, and the labels keep whatever text they
			// already had.
			if (AppData.Transaction == null)
				return;

			// Each label text comes from a resource format string. Money values are rounded with
			// the device's decimal format before being inserted. The total label gets the bare
			// rounded balance, with no format string.
			items.Text = string.Format(Resources.GetString(Resource.String.RetailPosTotalItemsFormatter), AppData.Transaction.NumberOfItems);
			discount.Text = string.Format(Resources.GetString(Resource.String.RetailPosTotalDiscountFormatter), AppData.Transaction.DiscountAmountWithTax.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)));
			tax.Text = string.Format(Resources.GetString(Resource.String.RetailPosTotalTaxFormatter), AppData.Transaction.TaxAmount.RoundForDisplay (true, DecimalUtils.GetDecimalFormat (Activity)));
			total.Text = AppData.Transaction.BalanceAmount.RoundForDisplay (true, DecimalUtils.GetDecimalFormat (Activity));

			// The marker is shown while IsDirty is true and hidden otherwise, so it never keeps a
			// stale state.
			if (AppData.Transaction.IsDirty)
			{
				approx.Visibility = ViewStates.Visible;
			}
			else
			{
				approx.Visibility = ViewStates.Gone;
			}
		}

		public void OnClick (View v)
		{
			switch (v.Id)
			{
				case Resource.Id.pos_total_pay:
					// Payment opens only when there is at least one sale line; with zero sale
					// lines the tap does nothing.
					if (AppData.Transaction.NumberOfSaleLines > 0)
					{
						var intent = new Intent();
						intent.SetClass(Activity, typeof(PaymentActivity));
						StartActivity(intent);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Declaring orientation and screen-size changes stops a rotation from recreating the activity
	/// and its drawer state.
	/// </summary>
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class RetailPosActivity : PosDrawerMasterDetailActivity
	{
        /// <summary>
        /// Each value is stored as an int in DrawerMenuItem.ActionType and cast back in
        /// ItemSelected. None is not assigned to any drawer entry.
        /// </summary>
        enum PosActionTypes
        {
            None,
			Void,
            DiscountPercentage,
            DiscountAmount,
            Suspend,
            Lookup,
			Return,
			TenderLines
        }

		/// <summary>
		/// Request codes that tell OnActivityResult which numpad result it is receiving, percent or
		/// amount.
		/// </summary>
		const int TotalDiscountPercentResult = 0;
		const int TotalDiscountAmountResult = 1;

		TransactionModel transactionModel;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate(bundle);

			transactionModel = new TransactionModel(this);

			// The content fragment is added only on first creation; on recreation the fragment
			// manager restores it, so adding it again would stack a duplicate.
			if (bundle == null)
			{
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, RetailPosFragment.NewInstance());
				transaction.Commit();
			}
		}

		public override void BroadcastReceived (Intent intent)
		{
			base.BroadcastReceived (intent);

			switch (intent.Action)
			{
				case Constants.IntentActionTransactionUpdated:
					// Refreshes the drawer after transaction changes, because the discount
					// subtitles built in CreateItems depend on the current transaction.
					UpdateDrawer();
					break;
			}
		}

		protected override List<RetailPosDrawerAdapter.DrawerMenuItem> CreateItems()
		{
			// Both subtitles stay empty unless a total discount of the matching entry type exists.
			var totalDiscountAmount = "";
			var totalDiscountPercent = "";

			if (AppData.Transaction != null && AppData.Transaction.TotalDiscount != null)
			{
				var totalDiscount = AppData.Transaction.TotalDiscount;

				// An amount discount is shown only when greater than zero. For example, 5 is
				// wrapped as Money in the store currency and rounded with the device format. A
				// percent discount is shown whatever its value, including zero.
				if (totalDiscount.EntryType == DiscountEntryType.Amount && totalDiscount.AmountWithTax.Value > 0)
					totalDiscountAmount = string.Format(GetString(Resource.String.RetailPosDrawerDiscountAmountFormatter), new Money(totalDiscount.AmountWithTax.Value, AppData.Transaction.Terminal.Store.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(this)));

				if (totalDiscount.EntryType == DiscountEntryType.Percent)
					totalDiscountPercent = string.Format(GetString(Resource.String.RetailPosDrawerDiscountPercentFormatter), totalDiscount.Percentage);
			}

			// There are three header rows with no ActionType, each followed by its action rows.
			// The ActionType values here must match the cases in ItemSelected.
			return new List<RetailPosDrawerAdapter.DrawerMenuItem>()
			{
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerBasketHeader), IsHeader = true },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerBasketVoid), Image = Resource.Drawable.icon_trash_white, ActionType = (int)PosActionTypes.Void },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerBasketDiscountPercentage), Subtitle = totalDiscountPercent, Image = Resource.Drawable.icon_factor_white, ActionType = (int)PosActionTypes.DiscountPercentage },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerBasketDiscountAmount), Subtitle = totalDiscountAmount, Image = Resource.Drawable.icon_cash_white, ActionType = (int)PosActionTypes.DiscountAmount },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerBasketSuspend), Image = Resource.Drawable.icon_pause_white, ActionType = (int)PosActionTypes.Suspend },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerLookupHeader), IsHeader = true },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerLookupPLU), Image = Resource.Drawable.icon_search_white, ActionType = (int)PosActionTypes.Lookup },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerLookupReturn), Image = Resource.Drawable.icon_returns_white, ActionType = (int)PosActionTypes.Return },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerTransactionHeader), IsHeader = true },
				new RetailPosDrawerAdapter.DrawerMenuItem () { Title = Resources.GetString(Resource.String.RetailPosDrawerTransactionLookup), Image = Resource.Drawable.icon_list_white, ActionType = (int)PosActionTypes.TenderLines }
			};
		}

		/// <summary>
		/// Back does not simply finish the activity; it goes through the void confirmation, and the
		/// screen is left only once the void is confirmed.
		/// </summary>
		public override void OnBackPressed()
		{
			VoidTransaction();
		}

		/// <summary>
		/// On a tablet, four known activity types are mapped to fragments placed in the detail
		/// pane, with the intent extras passed as their arguments. Any other type starts nothing on
		/// a tablet. On a phone, the intent is pointed at classType and launched through the given
		/// fragment.
		/// </summary>
		public void StartActivity(PosFragment fragment, Intent intent, System.Type classType)
		{
			if (IsTablet)
			{
				if (classType == typeof(RetailItemActivity))
				{
					var detailFragment = RetailItemFragment.NewInstance();
					detailFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(detailFragment);
				}
				else if (classType == typeof(LoyaltyOrCustomerActivity))
				{
					var detailFragment = LoyaltyOrCustomerFragment.NewInstance();
					detailFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(detailFragment);
				}
				else if (classType == typeof(PluMenuActivity))
				{
					var detailFragment = PluMenuFragment.NewInstance();
					detailFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(detailFragment);
				}
				else if (classType == typeof(RetailItemSearchActivity))
				{
					var detailFragment = RetailItemSearchFragment.NewInstance(RetailItemSearchFragment.RetailItemSearchMode.ItemSearch);
					detailFragment.Arguments = intent.Extras;
					ReplaceDetailFragment(detailFragment);
				}
			}
			else
			{
				intent.SetClass(this, classType);
				fragment.StartActivity(intent);
			}
		}

		protected override void ItemSelected(int actionType)
        {
            switch ((PosActionTypes)actionType)
            {
                case PosActionTypes.Void:

					VoidTransaction();

                    break;

                case PosActionTypes.DiscountPercentage:

                    // The numpad is prefilled only when the existing total discount is a percent
                    // entry above zero. Otherwise it opens with no default amount.
                    var percentIntent = new Intent();
                    percentIntent.SetClass(this, typeof(NumpadActivity));
					if (AppData.Transaction != null && AppData.Transaction.TotalDiscount != null 
						&& AppData.Transaction.TotalDiscount.EntryType == DiscountEntryType.Percent 
						&& AppData.Transaction.TotalDiscount.Percentage > 0)
                        percentIntent.PutExtra(BundleUtils.NumpadDefaultAmount, AppData.Transaction.TotalDiscount.Percentage.ToString());
                    percentIntent.PutExtra(BundleUtils.NumpadMode, (int)NumpadActivity.NumpadMode.Percentage);
                    percentIntent.PutExtra(BundleUtils.NumpadTitle, Resources.GetString(Resource.String.RetailPosDrawerBasketDiscountPercentage));
                    percentIntent.PutExtra(BundleUtils.NumpadPrompt, Resources.GetString(Resource.String.RetailPosDrawerDiscountPercentPrompt));

                    // The result returns to OnActivityResult under TotalDiscountPercentResult.
                    StartActivityForResult(percentIntent, TotalDiscountPercentResult);

                    break;

                case PosActionTypes.DiscountAmount:

                    var amountIntent = new Intent();
                    amountIntent.SetClass(this, typeof(NumpadActivity));
					// The same prefill rule applies to amount entries, using the discount's
					// AmountWithTax value as text.
					if (AppData.Transaction != null && AppData.Transaction.TotalDiscount != null 
						&& AppData.Transaction.TotalDiscount.EntryType == DiscountEntryType.Amount 
						&& AppData.Transaction.TotalDiscount.AmountWithTax.Value > 0)
						amountIntent.PutExtra(BundleUtils.NumpadDefaultAmount, AppData.Transaction.TotalDiscount.AmountWithTax.Value.ToString());
					amountIntent.PutExtra(BundleUtils.NumpadMode, (int)NumpadActivity.NumpadMode.Money);
                    amountIntent.PutExtra(BundleUtils.NumpadTitle, Resources.GetString(Resource.String.RetailPosDrawerBasketDiscountAmount));
                    amountIntent.PutExtra(BundleUtils.NumpadPrompt, Resources.GetString(Resource.String.RetailPosDrawerDiscountAmountPrompt));

                    StartActivityForResult(amountIntent, TotalDiscountAmountResult);

					break;

                case PosActionTypes.Suspend:

					// On successful suspension the callback returns to RetailHomeActivity.
					// ClearTop with SingleTop reuses an existing home instance and removes the
					// activities above it.
					transactionModel.SuspendTransactionRemotelyWithDialog (SupportFragmentManager, () => 
						{
							var homeIntent = new Intent();
							homeIntent.SetClass(this, typeof(RetailHomeActivity));
							homeIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
							StartActivity(homeIntent);
						}, ""
					);

                    break;

                case PosActionTypes.Lookup:

                    var lookupIntent = new Intent();
                    lookupIntent.SetClass(this, typeof(RetailItemSearchActivity));
                    // Opens the search screen in ItemLookup mode rather than ItemSearch, which is
                    // the mode used for the tablet detail pane.
                    lookupIntent.PutExtra(BundleUtils.SearchMode, (int)RetailItemSearchFragment.RetailItemSearchMode.ItemLookup);
					StartActivity(lookupIntent);

					break;

				case PosActionTypes.Return:

					// Handled entirely by TransactionModel; no screen is opened here.
					transactionModel.ReturnNextSaleLine ();

					break;

				case PosActionTypes.TenderLines:

					var tenderLineIntent = new Intent ();
					tenderLineIntent.SetClass(this, typeof(TenderLineActivity));
					StartActivity (tenderLineIntent);

					break;
			}

			// The drawer is closed after every selection, including values that match no case.
			CloseDrawer();
        }

		void VoidTransaction()
		{
			// The home screen is started only from the confirmation callback, so a declined void
			// leaves the basket open.
			transactionModel.VoidTransactionWithConfirmation (() => 
				{
					var intent = new Intent();
					intent.SetClass(this, typeof(RetailHomeActivity));
					intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
					StartActivity(intent);
				}
			);
		}

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only Ok results are applied; a cancelled numpad leaves the current discount
            // unchanged.
            if (requestCode == TotalDiscountPercentResult && resultCode == Result.Ok)
            {
                decimal percent = 0;
                // TryParse uses the current culture and writes 0 on failure, so text that does not
                // parse sets a zero percent discount. For example, "12.5" becomes 12.5.
                decimal.TryParse(data.Extras.GetString(BundleUtils.NumpadResult), out percent);

                transactionModel.SetTransactionTotalDiscountPercent(percent);
            }
            else if (requestCode == TotalDiscountAmountResult && resultCode == Result.Ok)
            {
                decimal amount = 0;
                // As with the percent branch, unparseable text sets a zero discount amount.
                decimal.TryParse(data.Extras.GetString(BundleUtils.NumpadResult), out amount);

                transactionModel.SetTransactionTotalDiscountAmount(amount);
            }
        }
	}
}
