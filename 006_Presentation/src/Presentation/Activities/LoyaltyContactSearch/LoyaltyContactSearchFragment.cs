/*
 * Searches loyalty contacts and opens the chosen one. A submitted query goes to
 * LoyaltyContactModel.ContactSearch together with the type picked in the spinner, and the results
 * fill the list. Tapping a row starts LoyaltyContactActivity with that contact's card id. The
 * options menu offers two actions: start LoyaltyContactCreateActivity, or scan a code with the
 * ZXing camera scanner and open LoyaltyContactActivity with the card id taken from the scanned
 * text.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using Presentation.Activities.LoyaltyContact;
using Presentation.Activities.LoyaltyContactCreate;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace Presentation.Activities.LoyaltyContactSearch
{
    public class LoyaltyContactSearchFragment : PosFragment, SearchView.IOnQueryTextListener
    {
        public override Color TabletBackgroundColor
        {
            get { return new Color(ContextCompat.GetColor(Activity, Resource.Color.lsPosBackgroundColor)); }
        }

        private LoyaltyContactModel contactModel;
        private LoyaltyContactModel loyaltyContactModel;
        private LoyaltyContactSearchAdapter adapter;
        private List<ContactSearchType> availableContactSearchTypes;
        private List<string> contactSearchTypeNames;

        private SearchView searchKey;
        private RecyclerView list;
        private Spinner searchType;

        public static LoyaltyContactSearchFragment NewInstance()
        {
            return new LoyaltyContactSearchFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Set before the menu is built so that OnCreateOptionsMenu is called for this
            // fragment.
            HasOptionsMenu = true;

            contactModel = new LoyaltyContactModel(Activity);
            loyaltyContactModel = new LoyaltyContactModel(Activity);
            // Only the card id is passed to LoyaltyContactActivity; its fragment looks the contact
            // up again from that argument.
            adapter = new LoyaltyContactSearchAdapter(contact =>
            {
                Intent i = new Intent();
                i.SetClass(Activity, typeof(LoyaltyContactActivity));
                i.PutExtra(BundleUtils.LoyaltyContactCardId, contact.CardId);
                StartActivity(i);
            });

            View view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContact_Search_Fragment, null, true);

            list = view.FindViewById<RecyclerView>(Resource.Id.loyaltyContactSearchFragmentList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
            list.HasFixedSize = true;
            list.SetAdapter(adapter);

            searchKey = view.FindViewById<SearchView>(Resource.Id.loyaltyContactSearchFragmentSearchKey);
            // Keeps the search field expanded rather than collapsed to an icon.
            searchKey.SetIconifiedByDefault(false);
            searchKey.SetOnQueryTextListener(this);

            // Parallel to contactSearchTypeNames: spinner position i shows name i and searches
            // with type i, so both lists must keep the same length and order.
            availableContactSearchTypes = new List<ContactSearchType>()
            {
                ContactSearchType.Name,
                ContactSearchType.Address,
                ContactSearchType.Email,
                ContactSearchType.Phone
            };
            contactSearchTypeNames = new List<string>()
            {
                GetString(Resource.String.LoyaltyContactPhildren),
                GetString(Resource.String.LoyaltyContactHouseholds),
                GetString(Resource.String.LoyaltyContactProperties),
                GetString(Resource.String.LoyaltyContactIdentities),
            };
            searchType = view.FindViewById<Spinner>(Resource.Id.loyaltyContactSearchFragmentSearchType);
            ArrayAdapter<string> searchTypeAdapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, contactSearchTypeNames);
            searchTypeAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            searchType.Adapter = searchTypeAdapter;
            // Name is the default; IndexOf finds its position, which is 0 in the list above.
            searchType.SetSelection(availableContactSearchTypes.IndexOf(ContactSearchType.Name));
            return view;
        }

        public bool OnQueryTextChange(string newText)
        {
            // Returning false leaves the default handling in place; typing alone starts no search.
            return false;
        }

        public bool OnQueryTextSubmit(string query)
        {
            searchKey.ClearFocus();
            // The spinner's selected position picks the search type; for example, position 0
            // searches by ContactSearchType.Name. The results are handed to the adapter when the
            // callback runs.
            contactModel.ContactSearch(availableContactSearchTypes[searchType.SelectedItemPosition], searchKey.Query, contacts=> 
            {
                adapter.SetItems(contacts);
            });
            
            // Returning false lets the SearchView also apply its default submit handling.
            return false;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            // Both menu resources are inflated into the same menu, giving the add and scan actions
            // together.
            inflater.Inflate(Resource.Menu.addButtonMenu, menu);
            inflater.Inflate(Resource.Menu.scanBarcodeButtonMenu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_add:
                    Intent i = new Intent();
                    i.SetClass(Activity, typeof(LoyaltyContactCreateActivity));
                    StartActivity(i);
                    return true;
                case Resource.Id.menu_scan_barcode:
                    ScanBarcode();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Declared async void so the menu handler can start it without awaiting. The handler
        /// returns true at once, and the scan result is handled when the scan completes.
        /// </summary>
        private async void ScanBarcode()
        {
            var options = new ZXing.Mobile.MobileBarcodeScanningOptions();
            options.PossibleFormats = CameraBarcodeScannerUtils.GetSupportedBarcodeFormats();
            // The scanner is initialized with the Application before a scanner instance is
            // created.
            ZXing.Mobile.MobileBarcodeScanner.Initialize(Activity.Application);
            var scanner = new ZXing.Mobile.MobileBarcodeScanner();
            var result = await scanner.Scan(options);

            // A null result or empty text leaves the screen unchanged.
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                // The model turns the scanned text into a card id, which is then sent the same way
                // as a tapped search result.
                string cardId = loyaltyContactModel.CardIdGetFromQrCode(result.Text);
                Intent i = new Intent();
                i.SetClass(Activity, typeof(LoyaltyContactActivity));
                i.PutExtra(BundleUtils.LoyaltyContactCardId, cardId);
                StartActivity(i);
            }
        }
    }
}
