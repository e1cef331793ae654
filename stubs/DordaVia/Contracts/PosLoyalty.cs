// Stand-in for the DordaVia back-office service client library: the loyalty contracts of DordaVia.Contracts.Data.POS
// (member contacts with their cards, account, profiles and addresses, and the offers published to them).
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;

namespace DordaVia.Contracts.Data.POS
{
    public class Contact
    {
        public string Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public Card Card { get; set; }
        public List<Card> Cards { get; set; } = new List<Card>();
        public Account Account { get; set; } = new Account();
        public List<Profile> Profiles { get; set; } = new List<Profile>();
        public List<Address> Addresses { get; set; } = new List<Address>();
        public List<Transaction> Transactions { get; set; } = new List<Transaction>();
    }

    public class Card
    {
        public string Id { get; set; }
    }

    public class Account
    {
        public string Id { get; set; }
        public decimal PointBalance { get; set; }
        public string SchemeDescription { get; set; }
    }

    public class Profile
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
    }

    public class Address
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string StateProvinceRegion { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
    }

    public class PublishedOffer
    {
        public string Id { get; set; }
        public string OfferId { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public DateTime ExpirationDate { get; set; }
        public OfferCode Code { get; set; }
        public OfferType Type { get; set; }
        public string ValidationText { get; set; }
    }
}
