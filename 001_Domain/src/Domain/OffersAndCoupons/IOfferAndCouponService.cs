/*
 * Fetches a card's published offers without blocking, reporting the list to onSuccess or an
 * exception to onError.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons
{
    public interface IOfferAndCouponService
    {
        void PublishedOffersGetByCardIdAsync(string cardId, TaskPool taskPool, Action<List<PublishedOffer>> onSuccess, Action<Exception> onError);
    }
}
