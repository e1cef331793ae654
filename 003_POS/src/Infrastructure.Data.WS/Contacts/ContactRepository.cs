/*
 * Implements ILoyaltyContactRepository by calling the DordaVia POS web service and converting its
 * contacts through ContactFactory. Lookups by card, phone or email return an UnknownLoyaltyContact
 * holding the search value when nothing matches, so callers get an object rather than null.
 * Service failures are rethrown as UIException, except in CreateLoyaltyContact, where a
 * GenericError status code becomes NetworkCommunicationException in every other method. Each call
 * creates its own service instance, so the repository keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService;
using DordaVia.Contracts.Data;

namespace Infrastructure.Data.WS.Contacts
{
    public class ContactRepository : ILoyaltyContactRepository
    {
        #region Constructor
        /// <summary>
        /// Nothing to set up, because every method creates its own service and factory.
        /// </summary>
        public ContactRepository()
        {
        }
        #endregion

        #region ILoyaltyContactRepository
        public LoyaltyContact GetLoyaltyContactByCardId(string cardId)
        {
            try
            {
                Contact contact = new DordaViaServicePCL.POS().ContactGetByCardId(cardId);

                // A contact with a null or empty Id counts as "not found", and the card id is kept
                // on the special-case object so the caller can still show it.
                if (contact.Id == null || contact.Id == "")
                {
                    return new UnknownLoyaltyContact(cardId);
                }
                ContactFactory contactFactory = new ContactFactory();
                return contactFactory.BuildEntity(contact);
            }
            catch (DordaViaServicePCL.DordaViaException dordaviaEx)
            {
                // GenericError is singled out as a NetworkCommunicationException so callers can
                // tell communication failures apart; all other status codes, including
                // OmniException, become UIException.
                switch (dordaviaEx.StatusCode)
                {
                    case StatusCode.OmniException:
                        throw new UIException(UIErrorMsgCode.ERROR_GET_LOYALTY_CONTACT, dordaviaEx);
                    case StatusCode.GenericError:
                        throw new NetworkCommunicationException(UIErrorMsgCode.ERROR_GET_LOYALTY_CONTACT, dordaviaEx);
                    default:
                        throw new UIException(UIErrorMsgCode.ERROR_GET_LOYALTY_CONTACT, dordaviaEx);
                }
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ERROR_GET_LOYALTY_CONTACT, ex);
            }
        }

        /// <summary>
        /// Uses the first search result, so if several contacts share a phone number, the service's
        /// ordering decides which one is returned.
        /// </summary>
        public LoyaltyContact GetLoyaltyContactByPhoneNumber(string phoneNumber)
        {
            List<LoyaltyContact> contacts = ContactSearch(ContactSearchType.Phone, phoneNumber);
            // Errors arrive already wrapped by ContactSearch; only the empty case is handled here.
            if (contacts.Count == 0)
            {
                return new UnknownLoyaltyContact(phoneNumber);
            }
            return contacts[0];
        }

        /// <summary>
        /// Same first-match rule as the phone lookup, but searching by email.
        /// </summary>
        public LoyaltyContact GetLoyaltyContactByEmail(string email)
        {
            List<LoyaltyContact> contacts = ContactSearch(ContactSearchType.Email, email);
            if (contacts.Count == 0)
            {
                return new UnknownLoyaltyContact(email);
            }
            return contacts[0];
        }

        /// <summary>
        /// Also public so callers can get every match instead of only the first.
        /// </summary>
        public List<LoyaltyContact> ContactSearch(ContactSearchType searchType, string search)
        {
            try
            {
                List<Contact> contacts = new DordaViaServicePCL.POS().ContactSearch(searchType, search, 100);
                // A null or empty service result becomes an empty list, which the phone and email
                // lookups rely on when they check Count.
                if (contacts == null || contacts.Count == 0)
                    return new List<LoyaltyContact>();

                ContactFactory contactFactory = new ContactFactory();
                List<LoyaltyContact> loyaltyContacts = new List<LoyaltyContact>();
                foreach (Contact contact in contacts)
                {
                    loyaltyContacts.Add(contactFactory.BuildEntity(contact));
                }
                return loyaltyContacts;
            }
            catch (DordaViaServicePCL.DordaViaException dordaviaEx)
            {
                switch (dordaviaEx.StatusCode)
                {
                    case StatusCode.OmniException:
                        throw new UIException(UIErrorMsgCode.ERROR_CONTACTSEARCH, dordaviaEx);
                    case StatusCode.GenericError:
                        throw new NetworkCommunicationException(UIErrorMsgCode.ERROR_CONTACTSEARCH, dordaviaEx);
                    default:
                        throw new UIException(UIErrorMsgCode.ERROR_CONTACTSEARCH, dordaviaEx);
                }
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ERROR_CONTACTSEARCH, ex);
            }
        }

        /// <summary>
        /// Passes the service's registration string straight through; only errors are translated,
        /// using the ERROR_REGISTRATION code.
        /// </summary>
        public string RegistrationEx(string terminalId, string appID, string uniqueDeviceId)
        {
            try
            {
                return new DordaViaServicePCL.POS().RegistrationEx(terminalId, appID, uniqueDeviceId);
            }
            catch (DordaViaServicePCL.DordaViaException dordaviaEx)
            {
                switch (dordaviaEx.StatusCode)
                {
                    case StatusCode.OmniException:
                        throw new UIException(UIErrorMsgCode.ERROR_REGISTRATION, dordaviaEx);
                    case StatusCode.GenericError:
                        throw new NetworkCommunicationException(UIErrorMsgCode.ERROR_REGISTRATION, dordaviaEx);
                    default:
                        throw new UIException(UIErrorMsgCode.ERROR_REGISTRATION, dordaviaEx);
                }
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ERROR_REGISTRATION, ex);
            }
        }

        /// <summary>
        /// Sends the outbound mapping to the service and maps the response back, so the result
        /// reflects what the service returned, not the object passed in.
        /// </summary>
        public LoyaltyContact CreateLoyaltyContact(LoyaltyContact loyaltyContact)
        {
            // The service is created outside the try, so a failure in its constructor is not
            // wrapped as a UIException.
            DordaViaServicePCL.POS service = new DordaViaServicePCL.POS();
            try
            {
                ContactFactory contactFactory = new ContactFactory();
                Contact contact = service.ContactCreate(contactFactory.BuildEntity(loyaltyContact));
                return contactFactory.BuildEntity(contact);
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.ERROR_CONTACT_CREATE, ex);
            }
        }
        #endregion
    }
}
