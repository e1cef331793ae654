/*
 * The kind of discount or promotion that a published offer stands for.
 */
namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    public enum OfferType
    {
        Promotional,
        Coupon,
        LineDiscount,
        MultiLineDiscount,
        MixMatch
    }
}
