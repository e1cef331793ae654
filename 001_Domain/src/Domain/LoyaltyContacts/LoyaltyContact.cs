using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Addresses;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using DecimalFormat = MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat;

namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    /// <summary>
    /// A member of the loyalty scheme.
    /// </summary>
    public class LoyaltyContact : EntityBase
    {
        public LoyaltyContact()
            : this(null)
        {
        }

        public LoyaltyContact(string id)
            : base(id)
        {
            Profiles = new List<Profile>();
            Addresses = new List<Address>();
            Transactions = new List<TransactionForStaticDisplay>();
        }

        /// <summary>
        /// The contact's loyalty card.
        /// </summary>
        public string CardId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// First, middle and last name.
        /// </summary>
        public string Name
        {
            get { return string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(name => !string.IsNullOrEmpty(name))); }
        }

        public MemberAccount MemberAccount { get; set; }

        public List<Profile> Profiles { get; set; }

        public List<Address> Addresses { get; set; }

        /// <summary>
        /// The contact's past sales.
        /// </summary>
        public List<TransactionForStaticDisplay> Transactions { get; private set; }

        /// <summary>
        /// The offers and coupons published to the contact; null until they are fetched.
        /// </summary>
        public List<PublishedOffer> PublishedOffers { get; set; }

        /// <summary>
        /// The points balance of the contact's account, for display.
        /// </summary>
        public string FormatPoints(DecimalFormat decimalFormat)
        {
            return MemberAccount.PointsBalance.ToString("N0", CultureInfo.CurrentCulture);
        }
    }
}
