namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    /// <summary>
    /// A coupon; published coupons are <see cref="PublishedOffer"/>s with <see cref="OfferCode.Coupons"/>.
    /// </summary>
    public class Coupon
    {
    }
}
