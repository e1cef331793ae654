/*
 * Form for creating a loyalty contact. The create button, or Done on the first-name field,
 * validates the inputs in a fixed order and shows one alert for the first problem found. Only a
 * fully valid form is sent to LoyaltyContactModel. The model's callback receives the created
 * contact, stores it in AppData.ActivityData, opens LoyaltyContactActivity and finishes this
 * screen.
 */
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Presentation.Activities.LoyaltyContact;
using Presentation.Activities.LoyaltyContactCreate;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using System;
using Presentation.Activities.Base;
using Presentation.Views;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;

namespace Presentation.Activities.LoyaltyContactCreate
{
    public class LoyaltyContactCreateFragment : PosFragment, View.IOnClickListener, TextView.IOnEditorActionListener
    {
        LoyaltyContactModel loyaltyContactModel;
        EditText username;
        EditText email;
        EditText password;
        EditText confirmPassword;
        EditText firstName;
        
        ColoredButton button;

        public static LoyaltyContactCreateFragment NewInstance()
        {
            return new LoyaltyContactCreateFragment { };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactCreate, null, true);

            username = view.FindViewById<EditText>(Resource.Id.Username);
            email = view.FindViewById<EditText>(Resource.Id.Email);
            password = view.FindViewById<EditText>(Resource.Id.Password);
            confirmPassword = view.FindViewById<EditText>(Resource.Id.ConfirmPassword);
            firstName = view.FindViewById<EditText>(Resource.Id.FirstName);           
 
            button = view.FindViewById<ColoredButton>(Resource.Id.CreateButton);
            // Only the last field gets the editor listener, so pressing Done there submits the
            // form.
            firstName.SetOnEditorActionListener(this);
            button.SetOnClickListener(this);

            loyaltyContactModel = new LoyaltyContactModel(Activity);

            return view;
        }

        /// <summary>
        /// Checks run in this order: username, email, password, password match, first name. Each
        /// failure shows its own message and returns false at once, so the user sees one problem at
        /// a time. Example: an empty email with mismatched passwords reports only the email. Fields
        /// are tested only for emptiness, so whitespace counts as filled.
        /// </summary>
        bool ValidateData()
        {
            if (string.IsNullOrEmpty(username.Text))
            {
                var dialog = new AlertDialog.Builder(Activity);
                dialog.SetMessage(GetString(Resource.String.ValidateUsername));
                dialog.SetPositiveButton(GetString(Resource.String.OK), (sender, args) => { });
                dialog.Show();
                return false;
            }

            if (string.IsNullOrEmpty(email.Text))
            {
                var dialog = new AlertDialog.Builder(Activity);
                dialog.SetMessage(GetString(Resource.String.ValidateEmail));
                dialog.SetPositiveButton(GetString(Resource.String.OK), (sender, args) => { });
                dialog.Show();
                return false;
            }

            if (string.IsNullOrEmpty(password.Text)) {
                var dialog = new AlertDialog.Builder(Activity);
                dialog.SetMessage(GetString(Resource.String.ValidatePassword));
                dialog.SetPositiveButton(GetString(Resource.String.OK), (sender, args) => { });
                dialog.Show();
                return false;
            }

            // The comparison is exact, so a difference in case fails. Two empty passwords never
            // reach this check because the step above rejects an empty password.
            if (password.Text != confirmPassword.Text) {
                var dialog = new AlertDialog.Builder(Activity);
                dialog.SetMessage(GetString(Resource.String.ValidateConfirmPassw));
                dialog.SetPositiveButton(GetString(Resource.String.OK), (sender, args) => { });
                dialog.Show();
                return false;
            }

            if (string.IsNullOrEmpty(firstName.Text)) {
                var dialog = new AlertDialog.Builder(Activity);
                dialog.SetMessage(GetString(Resource.String.ValidateFirstName));
                dialog.SetPositiveButton(GetString(Resource.String.OK), (sender, args) => { });
                dialog.Show();
                return false;
            }

            return true;
        }

        public bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
        {
            var id = v.Id;

            if (id == Resource.Id.FirstName && actionId == Android.Views.InputMethods.ImeAction.Done) {
                CreateContact();
            }
            // Returning false leaves the event unconsumed after the form is submitted.
            return false;
        }

        public void OnClick(View v)
        {
            var id = v.Id;

            if (id == Resource.Id.CreateButton)
            {
                CreateContact();
            }
        }

        /// <summary>
        /// Builds the contact from four fields, leaving out the confirmation, and passes it to
        /// ContactCreate with a callback. That callback stores the contact in AppData.ActivityData,
        /// opens LoyaltyContactActivity and finishes this activity so Back does not return to the
        /// filled form.
        /// </summary>
        private void CreateContact() {
            if (ValidateData()) {
                loyaltyContactModel.ContactCreate(new MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact() { UserName = username.Text, Email = email.Text, Password = password.Text, FirstName = firstName.Text },
                   (contact) => {
                       AppData.ActivityData = contact;
                       Android.Content.Intent intent = new Android.Content.Intent();
                       intent.SetClass(Activity, typeof(LoyaltyContactActivity));
                       StartActivity(intent);
                       Activity.Finish();                      
                   }
                );               
            }
        }
    }
}
