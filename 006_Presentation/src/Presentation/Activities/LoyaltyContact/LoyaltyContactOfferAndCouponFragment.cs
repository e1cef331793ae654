/*
 * Lists a loyalty contact's published offers and coupons and lets the user take or untake coupons.
 * NewInstance keeps the contact in a field and also stores its card id in the arguments, so a
 * recreated fragment can rebuild a contact. Offers already on the contact are shown directly;
 * otherwise OfferAndCouponModel fetches them by card id and stores them back on the contact.
 * Tapping an item opens a dialog whose take or untake button flips the offer's Selected flag and
 * redraws the list.
 */
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using static Presentation.Utils.Utils;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using Presentation.Utils;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactOfferAndCouponFragment : PosFragment
    {
        public static LoyaltyContactOfferAndCouponFragment NewInstance(MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact contact)
        {
            var fragment = new LoyaltyContactOfferAndCouponFragment()
            {
                loyaltyContact = contact,
                Arguments = new Bundle()
            };
            fragment.Arguments.PutString(BundleUtils.LoyaltyContactCardId, contact.CardId);
            return fragment;
        }

        private MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact loyaltyContact;
        private OfferAndCouponModel offerAndCouponModel;

        private RecyclerView list;
        private LoyaltyContactOfferAndCouponAdapter adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (loyaltyContact == null)
            {
                // Recreated by the system: the transaction's contact if it has the card, else the card's offers are fetched.
                string cardId = Arguments.GetString(BundleUtils.LoyaltyContactCardId);
                // With no transaction or no contact the chain gives null. Unless the card id is
                // also null, a bare contact carrying only the card id is then built.
                loyaltyContact = AppData.Transaction?.LoyaltyContact?.CardId == cardId ? AppData.Transaction.LoyaltyContact : new MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact() { CardId = cardId };
            }

            offerAndCouponModel = new OfferAndCouponModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContact_OfferAndCoupon_Fragment, null, true);

            adapter = new LoyaltyContactOfferAndCouponAdapter(publishedOffer =>
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                builder.SetTitle(publishedOffer.Description);
                builder.SetMessage(publishedOffer.Details);
                // Only coupons can be taken; every other offer type gets a dialog with a single OK
                // button.
                if (publishedOffer.OfferType == OfferType.Coupon)
                {
                    builder.SetNegativeButton(Resource.String.Close, (sender, args) => { });

                    // The label reflects Selected at the moment the dialog opens: a selected
                    // coupon offers Untake, an unselected one offers Take.
                    int positiveText = publishedOffer.Selected ? Resource.String.Untake : Resource.String.Take;
                    builder.SetPositiveButton(positiveText, (sender, args) =>
                    {
                        // Flips the flag on the offer object passed to the callback, then asks the
                        // adapter to redraw all rows.
                        publishedOffer.Selected = !publishedOffer.Selected;
                        adapter.NotifyDataSetChanged();
                    });
                }
                else
                {
                    builder.SetPositiveButton(Resource.String.OK, (sender, args) => { });
                }
                builder.Show();
            });
            
            list = view.FindViewById<RecyclerView>(Resource.Id.LoyaltyContactOfferList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.HasFixedSize = true;
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
            list.SetAdapter(adapter);

            // Null and empty lists both trigger a fetch, so a contact with no offers is asked for
            // again each time the view is created.
            if(loyaltyContact.PublishedOffers == null || loyaltyContact.PublishedOffers.Count == 0)
            {
                // The fetched list is kept on the contact so that a later view creation of this
                // fragment instance reuses it. The failure callback does nothing, leaving the list
                // empty.
                offerAndCouponModel.GetOfferAndCoupon(loyaltyContact.CardId, publishedOffers => {
                    loyaltyContact.PublishedOffers = publishedOffers;
                    SetItems(publishedOffers);
                }, () => { });
            }
            else
            {
                SetItems(loyaltyContact.PublishedOffers);
            }
            return view;
        }

        private void SetItems(List<PublishedOffer> publishedOffers)
        {
            adapter.SetItems(Activity, publishedOffers);
        }
    }
}
