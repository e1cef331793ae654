/*
 * Supplies the three pages of the loyalty contact screen, all built from the same contact:
 * details, offers and coupons, and transactions. The constructor reads the page titles from string
 * resources, in the same order as GetItem.
 */
using Android.Content;
using Android.Support.V4.App;
using System.Collections.Generic;
using Java.Lang;
using Presentation.Models;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactPagerAdapter : FragmentStatePagerAdapter
    {
        private MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact loyaltyContact;
        private List<string> titles;

        /// <summary>
        /// The constructor form the Xamarin runtime uses to wrap an existing Java object; it leaves
        /// the contact and the titles unset.
        /// </summary>
        public LoyaltyContactPagerAdapter(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public LoyaltyContactPagerAdapter(Context context, FragmentManager fm, MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.LoyaltyContact loyaltyContact) : base(fm) {
            this.loyaltyContact = loyaltyContact;
            this.titles = new List<string>()
            {
                context.Resources.GetString(Resource.String.LoyaltyContactDetailFragmentTitle),
                context.Resources.GetString(Resource.String.LoyaltyContactOfferFragmentTitle),
                context.Resources.GetString(Resource.String.LoyaltyContactTransactionFragmentTitle)
            };
        }

        /// <summary>
        /// Fixed at 3 to match both the titles list and the positions GetItem handles; changing one
        /// means changing all three.
        /// </summary>
        public override int Count
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Titles are indexed by position, in the same order GetItem uses.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(titles[position]);
        }

        /// <summary>
        /// Called by FragmentStatePagerAdapter when a page needs a fragment. Positions 0, 1 and 2
        /// each map to one NewInstance; any other position yields null.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            if(position == 0)
            {
                return LoyaltyContactDetailFragment.NewInstance(loyaltyContact);
            }
            else if(position == 1)
            {
                return LoyaltyContactOfferAndCouponFragment.NewInstance(loyaltyContact);
            }
            else if (position == 2)
            {
                return LoyaltyContactTransactionFragment.NewInstance(loyaltyContact);
            }
            return null;
        }
    }
}
