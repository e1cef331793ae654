/*
 * The synchronous source of the offers published to a loyalty card, called by
 * OfferAndCouponService.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    public interface IOfferAndCouponRepository
    {
        List<PublishedOffer> PublishedOffersGetByCardId(string cardId);
    }
}
