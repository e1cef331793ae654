/*
 * Presents a two-tab lookup screen with item lookup on the first tab and loyalty contact search on
 * the second. The activity adds the fragment once and treats the Up button as Back. The fragment
 * styles a scrollable TabLayout, binds it to a ViewPager fed by the adapter, and passes activity
 * results on to the nested page fragments.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Android.Views;

using DordaVia.Common.Util;

using Presentation.Activities.Base;
using Presentation.Activities.RetailItemSearch;
using Presentation.Activities.LoyaltyContactSearch;
using static Presentation.Utils.Utils;

using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Presentation.Activities.RetailScanLookup
{
	[Activity(Label = "@string/RetailScanLookupTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class RetailScanLookupActivity : PosActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// Enables the Up arrow that OnOptionsItemSelected turns into a back press.
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			// The fragment is added only when there is no saved state, so recreation does not add
			// a duplicate.
			if (bundle == null)
			{
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, RetailScanLookupFragment.NewInstance());
				transaction.Commit();
			}
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			// Up is handled as Back, then the base method still runs for the same item.
			if (item.ItemId == Android.Resource.Id.Home)
			{
				OnBackPressed();
			}

			return base.OnOptionsItemSelected(item);
		}
	}

	public class RetailScanLookupFragment : PosFragment
	{
		ViewPager pager;
		TabLayout tabLayout;

		public static RetailScanLookupFragment NewInstance()
		{
			return new RetailScanLookupFragment();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = ViewUtils.Inflate(inflater, Resource.Layout.retail_scan_lookup_fragment, null, true); 

			pager = view.FindViewById<ViewPager>(Resource.Id.retail_scan_lookup_fragment_pager);
			tabLayout = view.FindViewById<TabLayout>(Resource.Id.retail_scan_lookup_fragment_tab_layout);

			tabLayout.SetBackgroundResource(Resource.Color.colorPrimary);
			tabLayout.SetTabTextColors(new Color(ContextCompat.GetColor(Activity, Resource.Color.white)), new Color(ContextCompat.GetColor(Activity, Resource.Color.half_transparent_white)));
			tabLayout.TabMode = TabLayout.ModeScrollable;
			tabLayout.TabGravity = TabLayout.GravityCenter;

			// Elevation properties exist only from Lollipop on. The action bar's elevation moves
			// to the tab strip and the bar is flattened, so the two appear as one raised surface.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				tabLayout.Elevation = (Activity as PosActivity).SupportActionBar.Elevation;
				(Activity as PosActivity).SupportActionBar.Elevation = 0f;
			}

			// ChildFragmentManager is used because the pages are fragments nested inside this one.
			pager.Adapter = new RetailScanLookupPagerAdapter(Activity, ChildFragmentManager);
			tabLayout.SetupWithViewPager(pager);

			return view;
		}

		/// <summary>
		/// Each result delivered to this fragment is passed to every child page before the base
		/// handling runs.
		/// </summary>
		public override void OnActivityResult (int requestCode, int resultCode, Intent data)
		{
			// Send activity result to child fragments
			foreach (var fragment in ChildFragmentManager.Fragments)
				fragment.OnActivityResult(requestCode, resultCode, data);

			base.OnActivityResult (requestCode, resultCode, data);
		}
	}

	public class RetailScanLookupPagerAdapter : FragmentStatePagerAdapter
	{
        /// <summary>
        /// Constructor used by the Android runtime to wrap an existing Java object; titles remains
        /// null on this path.
        /// </summary>
        public RetailScanLookupPagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

		List<string> titles;

		public RetailScanLookupPagerAdapter(Context context, FragmentManager fm) : base(fm)
		{
			// The title order must match the positions in GetItem: items at 0, customers at 1.
			titles = new List<string>()
			{
				context.Resources.GetString(Resource.String.RetailScanLookupItemsTab),
				context.Resources.GetString(Resource.String.RetailScanLookupCustomersTab)
			};
		}

		/// <summary>
		/// The fixed count of 2 matches the two titles and the two branches in GetItem.
		/// </summary>
		public override int Count => 2;

		public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
		{
			return new Java.Lang.String(titles[position]);
		}

		public override Fragment GetItem(int position)
		{
			if (position == 0)
			{
				return RetailItemSearchFragment.NewInstance(RetailItemSearchFragment.RetailItemSearchMode.ItemLookup);
			}
			else if (position == 1)
			{
				return LoyaltyContactSearchFragment.NewInstance();
			}

			// Positions other than 0 and 1 return null; the pager does not request them while
			// Count is 2.
			return null;
		}
	}
}
