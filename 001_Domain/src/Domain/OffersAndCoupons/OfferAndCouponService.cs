/*
 * Fetches a card's published offers by handing the single repository call to
 * TaskPool.RunInSeparateThread with the caller's callbacks. The repository, set by the
 * constructor, is its only state.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    public class OfferAndCouponService : IOfferAndCouponService
    {
        private IOfferAndCouponRepository iOfferAndCouponRepository;

        public OfferAndCouponService(IOfferAndCouponRepository iOfferAndCouponRepository)
        {
            this.iOfferAndCouponRepository = iOfferAndCouponRepository;
        }

        public void PublishedOffersGetByCardIdAsync(string cardId, TaskPool taskPool, Action<List<PublishedOffer>> onSuccess, Action<Exception> onError)
        {
            // The list goes to onSuccess exactly as the repository returns it.
            taskPool.RunInSeparateThread(() => iOfferAndCouponRepository.PublishedOffersGetByCardId(cardId), onSuccess, onError);
        }
    }
}
