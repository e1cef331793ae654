/*
 * Handles loyalty contact search, lookup by phone number or card id, and creation against a
 * web-service contact repository, and extracts a card id from scanned QR code XML. Each service
 * call follows one pattern: show a progress dialog, run the call on AppData.TaskPool, and dismiss
 * the dialog in either callback before passing on the result. A returned UnknownLoyaltyContact
 * counts as no match rather than an error. For lookups it reaches onError with no dialog; for
 * creation it is dropped.
 */
using System;
using Android.Content;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContactCards;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Presentation.Dialogs;
using Presentation.Utils;

namespace Presentation.Models
{
    public class LoyaltyContactModel : BaseModel
    {
        ILoyaltyContactService contactService;
        public LoyaltyContactModel(Context context) : base(context)
        {
            contactService = new LoyaltyContactService(new Infrastructure.Data.WS.Contacts.ContactRepository());
        }
        public void ContactSearch(ContactSearchType contactSearchType, string phoneNumber, Action<List<LoyaltyContact>> onSuccess)
        {
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.progress_contact_search));
            dialog.Show();
            // The phoneNumber argument is passed as the search value whatever contactSearchType
            // is.
            contactService.ContactSearchAsync(contactSearchType, phoneNumber, AppData.TaskPool,
                contact =>
                {
                    dialog.Dismiss();
                    onSuccess(contact);
                },
                exception =>
                {
                    dialog.Dismiss();
                    HandleUIException(exception);
                });
        }

        /// <summary>
        /// Two routes reach onError: immediately when the service returns an UnknownLoyaltyContact,
        /// and after the user confirms the error dialog when the call fails.
        /// </summary>
        public void GetLoyaltyContactByPhoneNumber(string phoneNumber, Action<LoyaltyContact> onSuccess, Action onError)
        {
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.progress_contact_get_one));
            dialog.Show();
            contactService.GetLoyaltyContactByPhoneNumberAsync(phoneNumber, AppData.TaskPool,
                contact =>
                {
                    dialog.Dismiss();
                    if (contact is UnknownLoyaltyContact)
                    {
                        onError();
                    }
                    else
                    {
                        onSuccess(contact);
                    }
                },
                exception =>
                {
                    dialog.Dismiss();
                    HandleUIException(exception, onPositiveClicked: onError);

                });
        }
        /// <summary>
        /// Same flow as the phone-number lookup, keyed by card id.
        /// </summary>
        public void GetLoyaltyContactByCardId(string cardId, Action<LoyaltyContact> onSuccess, Action onError)
        {
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.progress_contact_get_one));
            dialog.Show();
            contactService.GetLoyaltyContactByCardIdAsync(cardId, AppData.TaskPool,
                contact =>
                {
                    dialog.Dismiss();
                    if (contact is UnknownLoyaltyContact)
                    {
                        onError();
                    }
                    else
                    {
                        onSuccess(contact);
                    }
                },
                exception =>
                {
                    dialog.Dismiss();
                    HandleUIException(exception, onPositiveClicked: onError);

                });
        }
        /// <summary>
        /// If the service returns an UnknownLoyaltyContact, onSuccess is skipped and no message is
        /// shown, so the caller gets no signal at all.
        /// </summary>
        public void ContactCreate(LoyaltyContact contact, Action<LoyaltyContact> onSuccess)
        {
            var dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.progress_contact_create));
            dialog.Show();
            contactService.CreateLoyaltyContactAsync(contact, AppData.TaskPool,
                newContact =>
                {
                    dialog.Dismiss();
                    if (!(newContact is UnknownLoyaltyContact))
                    {
                        onSuccess(newContact);
                    }
                },
                exception =>
                {
                    dialog.Dismiss();
                    HandleUIException(exception);
                });
        }
        /// <summary>
        /// Deserializes the code as XML into a QRCodeObject and returns its CardId. Any failure
        /// returns string.Empty, such as a null code, text that is not XML or a root element the
        /// serializer does not expect, so callers must check for an empty result.
        /// </summary>
        public string CardIdGetFromQrCode(string code)
        {
            try
            {
                var stringReader = new StringReader(code);
                var reader = XmlReader.Create(stringReader);
                var deserializer = new XmlSerializer(typeof(QRCodeObject));
                var codeObject = (QRCodeObject)deserializer.Deserialize(reader);
                return codeObject.CardId;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
