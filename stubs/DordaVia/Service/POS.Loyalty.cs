// Stand-in for the DordaVia back-office service client library: the POS proxy's loyalty and customer calls, answered
// in-process by the back office (DordaViaServicePCL.BackOffice): member contacts by card or search, new contacts, the
// offers published to a card, customer search, and device registration, which this back office always refuses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DordaVia.Contracts.Data;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL.BackOffice;
using MelriVik.Mobile.POS.Core.Domain.Customers;

namespace DordaViaServicePCL
{
    public partial class POS
    {
        /// <summary>
        /// The contact holding the card, with its sales; a contact without an id when no contact holds it.
        /// </summary>
        public Contact ContactGetByCardId(string cardId)
        {
            return BackOfficeStore.Read(data =>
            {
                var contact = data.Contacts.FirstOrDefault(c => c.Cards.Any(card => card.Id == cardId));
                return contact != null ? WithSales(data, contact) : new Contact();
            });
        }

        public List<Contact> ContactSearch(MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.ContactSearchType searchType, string search, int maxNumberOfRowsReturned)
        {
            return BackOfficeStore.Read(data => data.Contacts
                .Where(c => ContactFields(c, searchType).Any(f => Contains(f, search)))
                .Take(maxNumberOfRowsReturned)
                .Select(c => WithSales(data, c))
                .ToList());
        }

        /// <summary>
        /// Makes the contact a member: a new contact id, card and account in the member scheme. A user name or e-mail
        /// address another contact has is refused.
        /// </summary>
        public Contact ContactCreate(Contact contact)
        {
            return BackOfficeStore.Change(data =>
            {
                if (data.Contacts.Any(c => Same(c.UserName, contact.UserName) || Same(c.Email, contact.Email)))
                    throw new DordaViaException(StatusCode.OmniException, "User name or e-mail is already in use", null);
                var number = (++data.LastContactNo).ToString("D5", CultureInfo.InvariantCulture);
                contact.Id = "MC" + number;
                contact.Cards = new List<Card> { new Card { Id = "10" + number } };
                contact.Account = new Account { Id = "MA" + number, PointBalance = 0m, SchemeDescription = data.MemberSchemeDescription };
                contact.Profiles = contact.Profiles ?? new List<Profile>();
                contact.Addresses = new List<Address>();
                contact.Transactions = new List<Transaction>();
                data.Contacts.Add(contact);
                return contact;
            });
        }

        /// <summary>
        /// The offers published to the card that have not expired.
        /// </summary>
        public List<PublishedOffer> PublishedOffersGetByCardId(string cardId, string itemId)
        {
            return BackOfficeStore.Read(data =>
            {
                List<PublishedOffer> offers;
                if (!data.PublishedOffers.TryGetValue(cardId ?? "", out offers))
                    return new List<PublishedOffer>();
                return offers.Where(o => o.ExpirationDate.Date >= DateTime.Today).ToList();
            });
        }

        public List<DordaVia.Contracts.Data.POS.Customer> CustomerSearch(CustomerSearchType searchType, string search, int maxNumberOfRowsReturned)
        {
            var byId = searchType.ToString() == "CustomerId" || searchType.ToString() == "AccountNumber";
            return BackOfficeStore.Read(data => data.Customers
                .Where(c => !c.Del && CustomerFields(c, searchType).Any(f => byId ? Same(f, search) : Contains(f, search)))
                .Take(maxNumberOfRowsReturned)
                .ToList());
        }

        /// <summary>
        /// The licence server's answer to a device asking for a licence code: this back office gives none.
        /// </summary>
        public string RegistrationEx(string terminalId, string appID, string uniqueDeviceId)
        {
            return string.Empty;
        }

        private static Contact WithSales(BackOfficeData data, Contact contact)
        {
            var cards = contact.Cards.Select(c => c.Id).ToList();
            var views = new SaleViews(data);
            contact.Transactions = data.Sales.Where(s => cards.Contains(s.CardNumber)).OrderByDescending(s => s.TransactionDate).Select(views.Display).ToList();
            return contact;
        }

        private static IEnumerable<string> ContactFields(Contact contact, MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.ContactSearchType searchType)
        {
            switch (searchType.ToString())
            {
                case "Name":
                    return new[] { contact.FirstName, contact.MiddleName, contact.LastName, string.Join(" ", new[] { contact.FirstName, contact.LastName }) };
                case "Email":
                    return new[] { contact.Email };
                case "Phone":
                    return new[] { contact.Phone };
                case "Address":
                    return contact.Addresses.SelectMany(a => new[] { a.Address1, a.Address2, a.City, a.PostCode });
                default:
                    return new[] { contact.Id };
            }
        }

        private static IEnumerable<string> CustomerFields(DordaVia.Contracts.Data.POS.Customer customer, CustomerSearchType searchType)
        {
            switch (searchType.ToString())
            {
                case "Name":
                    return new[] { customer.Na };
                case "Email":
                    return new[] { customer.Em };
                case "PhoneNumber":
                    return new[] { customer.PL, customer.cp };
                default:
                    return new[] { customer.AN };
            }
        }

        private static bool Contains(string field, string search)
        {
            return !string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(search) && field.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool Same(string field, string search)
        {
            return !string.IsNullOrEmpty(field) && string.Equals(field, search, StringComparison.OrdinalIgnoreCase);
        }
    }
}
