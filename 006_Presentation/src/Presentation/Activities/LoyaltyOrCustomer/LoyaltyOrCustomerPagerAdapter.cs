/*
 * Supplies the tab pages: position 0 is a new LoyaltyContactSearchFragment and position 1 a new
 * CustomerSearchFragment. Titles come from string resources in the same order.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.App;
using Java.Lang;
using Presentation.Activities.LoyaltyContactSearch;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    public class LoyaltyOrCustomerPagerAdapter : FragmentStatePagerAdapter
    {
        private List<string> titles;

        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object; titles stays null when this
        /// constructor runs.
        /// </summary>
        public LoyaltyOrCustomerPagerAdapter(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public LoyaltyOrCustomerPagerAdapter(Context context, FragmentManager fm) : base(fm)
        {
            titles = new List<string>()
            {
                context.Resources.GetString(Resource.String.LoyaltyOrCustomerFindLoyaltyContact),
                context.Resources.GetString(Resource.String.LoyaltyOrCustomerFindCustomer)
            };
        }

        public override int Count
        {
            get
            {
                // This fixed count must match the number of titles and the branches in GetItem.
                return 2;
            }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // The title is wrapped in a Java string because this method has to return an
            // ICharSequence.
            return new String(titles[position]);
        }

        public override Fragment GetItem(int position)
        {
            if (position == 0)
            {
                return LoyaltyContactSearchFragment.NewInstance();
            }
            else if (position == 1)
            {
                return CustomerSearchFragment.NewInstance();
            }
            // Reached only for positions outside 0 and 1, which Count never asks for.
            return null;
        }
    }
}
