/*
 * Converts a published-offer contract from the web service into the domain PublishedOffer,
 * renaming Code to OfferCode and Type to OfferType.
 */
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS
{
    class OfferAndCouponFactory
    {
        public OfferAndCouponFactory()
        {

        }

        public Domain.OffersAndCoupons.PublishedOffer BuildEntity(DordaVia.Contracts.Data.POS.PublishedOffer publishedOffer)
        {
            // Id goes to the constructor, while OfferId is copied as a separate property; Selected
            // always starts false, so a freshly built list has nothing chosen.
            return new Domain.OffersAndCoupons.PublishedOffer(publishedOffer.Id)
            {
                Description = publishedOffer.Description,
                Details = publishedOffer.Details,
                ExpirationDate = publishedOffer.ExpirationDate,
                OfferCode = publishedOffer.Code,
                OfferId = publishedOffer.OfferId,
                OfferType = publishedOffer.Type,
                Selected = false,
                ValidationText = publishedOffer.ValidationText
            };
        }
    }
}
