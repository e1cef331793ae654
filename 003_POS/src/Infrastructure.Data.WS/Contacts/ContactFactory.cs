/*
 * Converts loyalty contacts between the POS core domain model and the contract types used by the
 * DordaVia POS service. The outbound overload copies identity, login and name fields and
 * explicitly clears phone, card and profiles. The inbound overload builds a LoyaltyContact with
 * its account, scheme, profiles, addresses and transaction history, and hands each transaction to
 * TransactionFactory. The two private helpers are called only from the inbound overload, and each
 * returns a newly built list.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using Infrastructure.Data.WS.Transactions;
using Infrastructure.Data.WS.Utils;
using Address = MelriVik.Mobile.POS.Core.Domain.Addresses.Address;

namespace Infrastructure.Data.WS.Contacts
{
    /// <summary>
    /// Holds no state, so callers can create a fresh instance for each conversion, as the
    /// repository does.
    /// </summary>
    internal class ContactFactory
    {
        /// <summary>
        /// Builds the request body for contact creation: only the identity, login and name fields
        /// travel to the service.
        /// </summary>
        public Contact BuildEntity(LoyaltyContact loyaltyContact)
        {
            Contact contact = new Contact();
            contact.Id = loyaltyContact.Id;
            contact.UserName = loyaltyContact.UserName;
            contact.Password = loyaltyContact.Password;
            contact.Email = loyaltyContact.Email;
            contact.FirstName = loyaltyContact.FirstName;
            contact.MiddleName = loyaltyContact.MiddleName;
            contact.LastName = loyaltyContact.LastName;
            // Phone, card and profiles are set to null explicitly, so a created contact never
            // carries them even if the domain object had values.
            contact.Phone = null; 
            contact.Card = null;
            contact.Profiles = null;
            return contact;
        }

        /// <summary>
        /// Builds the domain contact from a service response, and is used for single lookups,
        /// search results and the response to a create call.
        /// </summary>
        public LoyaltyContact BuildEntity(Contact contact)
        {
            // A single TransactionFactory is reused for every transaction in the loop below.
            TransactionFactory transactionFactory = new TransactionFactory();
            LoyaltyContact loyaltyContact = new LoyaltyContact(contact.Id);

            // Only the first card becomes the CardId; with no cards, CardId keeps whatever the
            // LoyaltyContact constructor set.
            if (contact.Cards != null && contact.Cards.Count > 0)
            {
                loyaltyContact.CardId = contact.Cards[0].Id;
            }
            loyaltyContact.Email = contact.Email;
            loyaltyContact.FirstName = contact.FirstName;
            loyaltyContact.LastName = contact.LastName;
            loyaltyContact.MiddleName = contact.MiddleName;
            loyaltyContact.MemberAccount = new MemberAccount(contact.Account.Id);
            // The account's point balance is explicitly cast to int before it is stored on the
            // member account.
            loyaltyContact.MemberAccount.PointsBalance = (int)contact.Account.PointBalance;
            loyaltyContact.MemberAccount.MemberScheme = new MemberScheme()
            {
                Description = contact.Account.SchemeDescription
            };

            // Profiles is assigned only when the service returned at least one profile; otherwise
            // the constructor's value is kept.
            if (contact.Profiles != null && contact.Profiles.Count > 0)
            {
                loyaltyContact.Profiles = BuildProfiles(contact);
            }
            // Addresses are always replaced with a new list, which is empty when the contact has
            // no addresses.
            loyaltyContact.Addresses = BuildAddresses(contact);

            // Each transaction is converted to a TransactionForStaticDisplay and appended to the
            // list the new LoyaltyContact already holds.
            foreach (Transaction transaction in contact.Transactions)
            {
                MelriVik.Mobile.POS.Core.Domain.Transactions.TransactionForStaticDisplay transactionForStaticDisplay =
                    transactionFactory.BuildEntity(transaction);
                loyaltyContact.Transactions.Add(transactionForStaticDisplay);
            }
            return loyaltyContact;
        }

        /// <summary>
        /// Builds one domain Profile per contract profile, keeping the service's order and Id.
        /// </summary>
        private List<MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.Profile> BuildProfiles(Contact contact)
        {
            List<MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.Profile> profiles = new List<MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.Profile>();
            MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.Profile profileDomain;
            foreach (DordaVia.Contracts.Data.POS.Profile profile in contact.Profiles)
            {
                profileDomain = new MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.Profile(profile.Id);
                profileDomain.Description = profile.Description;
                // The contract profile's Value is turned into the boolean ContactValue through
                // Utils.ToBool.
                profileDomain.ContactValue = Utils.Utils.ToBool(profile.Value);
                profiles.Add(profileDomain);
            }
            return profiles;
        }

        /// <summary>
        /// Builds one domain Address per contract address, in service order.
        /// </summary>
        private List<Address> BuildAddresses(Contact contact)
        {
            List<Address> addresses = new List<Address>();
            Address addressDomain;
            foreach (DordaVia.Contracts.Data.POS.Address address in contact.Addresses)
            {
                addressDomain = new Address(address.Address1, address.Address2, address.City, address.StateProvinceRegion, address.PostCode, address.Country);
                addresses.Add(addressDomain);
            }
            return addresses;
        }
    }
}
