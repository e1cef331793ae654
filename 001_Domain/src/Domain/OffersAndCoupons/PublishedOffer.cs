using System;
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    /// <summary>
    /// An offer or coupon published to a loyalty contact, which the contact can take in a sale.
    /// </summary>
    public class PublishedOffer : EntityBase
    {
        public PublishedOffer(string id)
            : base(id)
        {
        }

        public string Description { get; set; }

        public string Details { get; set; }

        public OfferCode OfferCode { get; set; }

        public string OfferId { get; set; }

        public OfferType OfferType { get; set; }

        public DateTime ExpirationDate { get; set; }

        public string ValidationText { get; set; }

        /// <summary>
        /// Taken in the current sale.
        /// </summary>
        public bool Selected { get; set; }
    }
}
