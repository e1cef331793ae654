/*
 * Shows one loyalty contact's scheme, points, name, first address, email and profiles, with one
 * button that adds the contact to or removes it from the shared AppData transaction. The contact
 * arrives only through NewInstance, which sets a field rather than arguments; when that field is
 * null, the text views are left as inflated. The button label is chosen once, when the view is
 * created, from whether the transaction has a contact. OnClick uses the same test to decide
 * between adding and removing through TransactionModel, and then navigates away.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using Presentation.Views;
using System;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using Presentation.Activities.RetailHome;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactDetailFragment : PosFragment, View.IOnClickListener
    {
        public static LoyaltyContactDetailFragment NewInstance(MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact contact)
        {
            return new LoyaltyContactDetailFragment()
            {
                loyaltyContact = contact
            };
        }

        /// <summary>
        /// Held only in memory; a fragment built without NewInstance finds it null and skips
        /// filling the text views.
        /// </summary>
        private MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact loyaltyContact;
        private TransactionModel transactionModel;

        private ColoredButton addToTransactionButton;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContact_Detail_Fragment, null, true);

            if (loyaltyContact != null)
            {
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailFragmentSchemeDescription).Text = loyaltyContact.MemberAccount.MemberScheme.Description;
                // The points text is the contact's own FormatPoints output, given the device
                // decimal format, placed into the LoyaltyContactPointsFormat string resource.
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailFragmentItemPoints).Text = string.Format(GetString(Resource.String.LoyaltyContactPointsFormat), loyaltyContact.FormatPoints(DecimalUtils.GetDecimalFormat(Activity)));
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailFragmentName).Text = loyaltyContact.Name;
                // Only the first address is shown; with no addresses the address view keeps its
                // layout text.
                if (loyaltyContact.Addresses.Count > 0)
                {
                    view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailFragmentAddress1).Text = loyaltyContact.Addresses[0].ToString();
                }
                view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailFragmentEmail).Text = loyaltyContact.Email;
                // Each profile description is followed by a newline, so profiles "Gold" and
                // "Family" build "Gold\nFamily\n". The trailing newline characters are trimmed
                // before display, and an empty result hides the profile view.
                string message = string.Empty;
                foreach (Profile profile in loyaltyContact.Profiles)
                {
                    message += profile.Description + Environment.NewLine;
                }
                if (string.IsNullOrEmpty(message))
                    view.FindViewById(Resource.Id.loyaltyContactDetailFragmentProfile).Visibility = ViewStates.Gone;
                else
                {
                    view.FindViewById<TextView>(Resource.Id.loyaltyContactDetailFragmentProfile).Text = message.TrimEnd(Environment.NewLine.ToCharArray());
                }
            }
            addToTransactionButton = view.FindViewById<ColoredButton>(Resource.Id.LoyaltyContactAddToTransactionButton);
            addToTransactionButton.SetOnClickListener(this);
            SetAddToTransactionButton();
            return view;
        }

        /// <summary>
        /// Uses the same test as OnClick: no transaction, or a transaction without a contact, reads
        /// as add; otherwise the label reads as remove.
        /// </summary>
        private void SetAddToTransactionButton()
        {
            if (AppData.Transaction == null || AppData.Transaction.LoyaltyContact == null)
            {
                addToTransactionButton.SetText(Resource.String.LoyaltyContactAddToTransaction);
            }
            else
            {
                addToTransactionButton.SetText(Resource.String.LoyaltyContactRemoveFromTransaction);
            }
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.LoyaltyContactAddToTransactionButton:
                    // With no open transaction, a retail transaction is created, the retail home
                    // screen is started, the contact is attached, and then the retail POS screen
                    // is started.
                    if (AppData.Transaction == null)
                    {
                        if (AppData.Transaction == null)
                        {
                            transactionModel.CreateRetailTransaction();

                            Intent homeIntent = new Intent();
                            homeIntent.SetClass(Activity, typeof(RetailHomeActivity));
                            homeIntent.AddFlags(ActivityFlags.ClearTop);
                            homeIntent.AddFlags(ActivityFlags.SingleTop);
                            StartActivity(homeIntent);
                        }

                        transactionModel.AddLoyaltyContactToTransaction(loyaltyContact);

                        Intent retailPosIntent = new Intent();
                        retailPosIntent.SetClass(Activity, typeof(RetailPosActivity));
                        retailPosIntent.AddFlags(ActivityFlags.ClearTop);
                        retailPosIntent.AddFlags(ActivityFlags.SingleTop);
                        // Home is started first and the POS screen second, so the POS screen ends
                        // up in front.
                        StartActivity(retailPosIntent);
                    }
                    else
                    {
                        // With a transaction open, the button toggles. A transaction without a
                        // contact gets this one; a transaction with any contact has it removed,
                        // whichever contact that is. Activity.OnBackPressed then leaves through
                        // the host's exit path, which picks its target from the transaction's
                        // contact after this change.
                        if (AppData.Transaction.LoyaltyContact == null)
                        {
                            transactionModel.AddLoyaltyContactToTransaction(loyaltyContact);
                            Activity.OnBackPressed();
                        }
                        else
                        {
                            transactionModel.RemoveLoyaltyContactFromTransaction();
                            Activity.OnBackPressed();
                        }
                    }
                    break;
            }
        }
    }
}
