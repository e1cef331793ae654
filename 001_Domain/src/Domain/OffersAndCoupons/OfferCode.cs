/*
 * Marks whether a published offer counts as an offer or as a coupon.
 */
namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    public enum OfferCode
    {
        Offers,
        Coupons
    }
}
