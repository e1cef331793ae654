// Stand-in for the DordaVia back-office service client library: the POS service proxy. Each call is answered in-process
// by the back office (DordaViaServicePCL.BackOffice) from its data file; this part holds the replication calls.
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL.BackOffice;

namespace DordaViaServicePCL
{
    public partial class POS
    {
        public ReplBarcodeResponse ReplicateBarcodes(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplBarcodeResponse();
            response.Barcodes = Replicator.Batch(d => d.Barcodes, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplCurrencyResponse ReplicateCurrency(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplCurrencyResponse();
            response.Currencies = Replicator.Batch(d => d.Currencies, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplCurrencyExchRateResponse ReplicateCurrencyExchRate(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplCurrencyExchRateResponse();
            response.CurrencyExchRates = Replicator.Batch(d => d.CurrencyExchRates, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplCustomerResponse ReplicateCustomer(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplCustomerResponse();
            response.Customers = Replicator.Batch(d => d.Customers, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplDiscountResponse ReplicateDiscounts(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplDiscountResponse();
            response.Discounts = Replicator.Batch(d => d.Discounts, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.STI, storeId));
            return response;
        }

        public ReplExtendedVariantValuesResponse ReplicateExtendedVariantValues(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplExtendedVariantValuesResponse();
            response.ExtendedVariantValue = Replicator.Batch(d => d.ExtendedVariantValues, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospActionResponse ReplicateHospAction(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospActionResponse();
            response.HospActions = Replicator.Batch(d => d.HospActions, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospDiningTblMainStatusResponse ReplicateHospDiningTblMainStatus(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospDiningTblMainStatusResponse();
            response.HospDiningTblMainStatuses = Replicator.Batch(d => d.HospDiningTblMainStatuses, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospStandardTextResponse ReplicateHospStandardText(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospStandardTextResponse();
            response.HospStandardTexts = Replicator.Batch(d => d.HospStandardTexts, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospStatusActionSetResponse ReplicateHospStatusActionSet(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospStatusActionSetResponse();
            response.HospStatusActionSets = Replicator.Batch(d => d.HospStatusActionSets, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospStatusActionSetlineResponse ReplicateHospStatusActionSetline(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospStatusActionSetlineResponse();
            response.HospStatusActionSetlines = Replicator.Batch(d => d.HospStatusActionSetlines, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospStatusColorSetResponse ReplicateHospStatusColorSet(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospStatusColorSetResponse();
            response.HospStatusColorSets = Replicator.Batch(d => d.HospStatusColorSets, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospStatusColorSetlineResponse ReplicateHospStatusColorSetline(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospStatusColorSetlineResponse();
            response.HospStatusColorSetlines = Replicator.Batch(d => d.HospStatusColorSetlines, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplHospTypeResponse ReplicateHospType(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplHospTypeResponse();
            response.HospTypes = Replicator.Batch(d => d.HospTypes, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplItemCategoryResponse ReplicateItemCategories(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplItemCategoryResponse();
            response.ItemCategories = Replicator.Batch(d => d.ItemCategories, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplItemVariantRegistrationResponse ReplicateItemVariantRegistration(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplItemVariantRegistrationResponse();
            response.ItemVariantRegistrations = Replicator.Batch(d => d.ItemVariantRegistrations, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplItemResponse ReplicateItems(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplItemResponse();
            response.Items = Replicator.Batch(d => d.Items, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplPluResponse ReplicatePlu(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplPluResponse();
            response.Plus = Replicator.Batch(d => d.Plus, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.SI, storeId));
            return response;
        }

        public ReplPriceResponse ReplicatePrice(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplPriceResponse();
            response.Prices = Replicator.Batch(d => d.Prices, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.SI, storeId));
            return response;
        }

        public ReplProductGroupResponse ReplicateProductGroups(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplProductGroupResponse();
            response.ProductGroups = Replicator.Batch(d => d.ProductGroups, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplRestaurantMenuTypeResponse ReplicateRestaurantMenuType(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplRestaurantMenuTypeResponse();
            response.RestaurantMenuTypes = Replicator.Batch(d => d.RestaurantMenuTypes, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.SId, storeId));
            return response;
        }

        public ReplStaffResponse ReplicateStaff(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplStaffResponse();
            response.Staff = Replicator.Batch(d => d.Staff, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.Si, storeId));
            return response;
        }

        public ReplStaffStoreLinkResponse ReplicateStaffStoreLink(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplStaffStoreLinkResponse();
            response.StaffStoreLinks = Replicator.Batch(d => d.StaffStoreLinks, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.SId, storeId));
            return response;
        }

        public ReplStoreTenderTypeCurrencyResponse ReplicateStoreTenderTypeCurrency(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplStoreTenderTypeCurrencyResponse();
            response.StoreTenderTypeCurrencies = Replicator.Batch(d => d.StoreTenderTypeCurrencies, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.Si, storeId));
            return response;
        }

        public ReplStoreTenderTypeResponse ReplicateStoreTenderTypes(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplStoreTenderTypeResponse();
            response.StoreTenderTypes = Replicator.Batch(d => d.StoreTenderTypes, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.Si, storeId));
            return response;
        }

        public ReplStoreResponse ReplicateStores(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplStoreResponse();
            response.Stores = Replicator.Batch(d => d.Stores, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplSystemSettingsResponse ReplicateSystemSettings()
        {
            var response = new ReplSystemSettingsResponse();
            response.SystemSettings = Replicator.Batch(d => d.SystemSettings, response, 0, true, "", "");
            return response;
        }

        public ReplTaxSetupResponse ReplicateTaxSetup(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplTaxSetupResponse();
            response.TaxSetups = Replicator.Batch(d => d.TaxSetups, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplTenderTypeResponse ReplicateTenderType(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplTenderTypeResponse();
            response.TenderTypes = Replicator.Batch(d => d.TenderTypes, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplTerminalResponse ReplicateTerminals(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplTerminalResponse();
            response.Terminals = Replicator.Batch(d => d.Terminals, response, batchSize, fullReplication, lastKey, maxKey, r => InStore(r.Si, storeId));
            return response;
        }

        public ReplUnitOfMeasureResponse ReplicateUnitOfMeasure(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplUnitOfMeasureResponse();
            response.UnitOfMeasures = Replicator.Batch(d => d.UnitOfMeasures, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        /// <summary>
        /// A row of a store's table belongs to the store asked for, or to every store when it names none.
        /// </summary>
        private static bool InStore(string rowStoreId, string storeId)
        {
            return string.IsNullOrEmpty(storeId) || string.IsNullOrEmpty(rowStoreId) || rowStoreId == storeId;
        }
    }
}
