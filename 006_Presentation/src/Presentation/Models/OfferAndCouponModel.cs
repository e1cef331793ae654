/*
 * Fetches the published offers for a loyalty card through OfferAndCouponService on
 * AppData.TaskPool and passes the list to onSuccess; no progress dialog is shown.
 */
using System;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using System.Collections.Generic;
using static Presentation.Utils.Utils;
using Presentation.Utils;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS;

namespace Presentation.Models
{
    public class OfferAndCouponModel : BaseModel
    {
        IOfferAndCouponService offerAndCouponService;
        public OfferAndCouponModel(Context context) : base(context)
        {
            offerAndCouponService = new OfferAndCouponService(new OfferAndCouponRepository());
        }

        /// <summary>
        /// On failure HandleUIException posts its error dialog without waiting, and onError runs
        /// straight away, before the user dismisses it. This differs from models that pass onError
        /// as the dialog's OK action.
        /// </summary>
        public void GetOfferAndCoupon(string cardId, Action<List<PublishedOffer>> onSuccess, Action onError)
        {
            offerAndCouponService.PublishedOffersGetByCardIdAsync(cardId, AppData.TaskPool,
                publlishedOffers =>
                {
                    onSuccess(publlishedOffers);
                },
                exception =>
                {
                    HandleUIException(exception);
                    onError();
                });
        }
    }
}
