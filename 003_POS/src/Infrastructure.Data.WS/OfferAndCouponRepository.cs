/*
 * Fetches the published offers for a card from the web-service facade and maps each contract to a
 * domain PublishedOffer with OfferAndCouponFactory. Any failure in the call or in the mapping
 * reaches the caller as a UIException with CouponCannotGetOffers, with the original as the inner
 * exception.
 */
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;
using System;
using System.Collections.Generic;

using DordaViaServicePCL;


namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS
{
    public class OfferAndCouponRepository : IOfferAndCouponRepository
    {
        public OfferAndCouponRepository()
        {

        }

        /// <summary>
        /// Returns lists of publishedOffers on the card
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public List<Domain.OffersAndCoupons.PublishedOffer> PublishedOffersGetByCardId(string cardId)
        {
            try
            {
                DordaViaServicePCL.POS facade = new DordaViaServicePCL.POS();
                OfferAndCouponFactory factory = new OfferAndCouponFactory();

                // The second argument is string.Empty on every call from this method.
                List<DordaVia.Contracts.Data.POS.PublishedOffer> publishedOfferContractList = facade.PublishedOffersGetByCardId(cardId, string.Empty);
                List<Domain.OffersAndCoupons.PublishedOffer> publishedOffers = new List<Domain.OffersAndCoupons.PublishedOffer>();

                // A null list from the service would throw here, inside the try, and so surfaces
                // as the same UIException; an empty list gives an empty result.
                foreach (DordaVia.Contracts.Data.POS.PublishedOffer offerContract in publishedOfferContractList)
                {
                    publishedOffers.Add(factory.BuildEntity(offerContract));
                }

                return publishedOffers;
            }
            catch (Exception exc)
            {
                throw new UIException(UIErrorMsgCode.CouponCannotGetOffers, exc);
            }
        }
    }
}
