// Stand-in for the DordaVia back-office service client library: the replication replies of DordaVia.Contracts.Data.POS,
// each a batch of rows with the paging members of ReplResponse.
using System.Collections.Generic;
using DordaVia.Contracts.Data;

namespace DordaVia.Contracts.Data.POS
{
    public class ReplBarcodeResponse : ReplResponse
    {
        public List<Barcode> Barcodes { get; set; } = new List<Barcode>();
    }

    public class ReplCurrencyResponse : ReplResponse
    {
        public List<Currency> Currencies { get; set; } = new List<Currency>();
    }

    public class ReplCurrencyExchRateResponse : ReplResponse
    {
        public List<CurrencyExchRate> CurrencyExchRates { get; set; } = new List<CurrencyExchRate>();
    }

    public class ReplCustomerResponse : ReplResponse
    {
        public List<Customer> Customers { get; set; } = new List<Customer>();
    }

    public class ReplDiscountResponse : ReplResponse
    {
        public List<Discount> Discounts { get; set; } = new List<Discount>();
    }

    public class ReplExtendedVariantValuesResponse : ReplResponse
    {
        public List<ExtendedVariantValue> ExtendedVariantValue { get; set; } = new List<ExtendedVariantValue>();
    }

    public class ReplHospActionResponse : ReplResponse
    {
        public List<HospAction> HospActions { get; set; } = new List<HospAction>();
    }

    public class ReplHospDiningTblMainStatusResponse : ReplResponse
    {
        public List<HospDiningTblMainStatus> HospDiningTblMainStatuses { get; set; } = new List<HospDiningTblMainStatus>();
    }

    public class ReplHospStandardTextResponse : ReplResponse
    {
        public List<HospStandardText> HospStandardTexts { get; set; } = new List<HospStandardText>();
    }

    public class ReplHospStatusActionSetResponse : ReplResponse
    {
        public List<HospStatusActionSet> HospStatusActionSets { get; set; } = new List<HospStatusActionSet>();
    }

    public class ReplHospStatusActionSetlineResponse : ReplResponse
    {
        public List<HospStatusActionSetline> HospStatusActionSetlines { get; set; } = new List<HospStatusActionSetline>();
    }

    public class ReplHospStatusColorSetResponse : ReplResponse
    {
        public List<HospStatusColorSet> HospStatusColorSets { get; set; } = new List<HospStatusColorSet>();
    }

    public class ReplHospStatusColorSetlineResponse : ReplResponse
    {
        public List<HospStatusColorSetline> HospStatusColorSetlines { get; set; } = new List<HospStatusColorSetline>();
    }

    public class ReplHospTypeResponse : ReplResponse
    {
        public List<HospType> HospTypes { get; set; } = new List<HospType>();
    }

    public class ReplItemCategoryResponse : ReplResponse
    {
        public List<ItemCategory> ItemCategories { get; set; } = new List<ItemCategory>();
    }

    public class ReplItemVariantRegistrationResponse : ReplResponse
    {
        public List<ItemVariantRegistration> ItemVariantRegistrations { get; set; } = new List<ItemVariantRegistration>();
    }

    public class ReplItemResponse : ReplResponse
    {
        public List<Item> Items { get; set; } = new List<Item>();
    }

    public class ReplPluResponse : ReplResponse
    {
        public List<Plu> Plus { get; set; } = new List<Plu>();
    }

    public class ReplPriceResponse : ReplResponse
    {
        public List<Price> Prices { get; set; } = new List<Price>();
    }

    public class ReplProductGroupResponse : ReplResponse
    {
        public List<ProductGroup> ProductGroups { get; set; } = new List<ProductGroup>();
    }

    public class ReplRestaurantMenuTypeResponse : ReplResponse
    {
        public List<RestaurantMenuType> RestaurantMenuTypes { get; set; } = new List<RestaurantMenuType>();
    }

    public class ReplStaffResponse : ReplResponse
    {
        public List<Staff> Staff { get; set; } = new List<Staff>();
    }

    public class ReplStaffStoreLinkResponse : ReplResponse
    {
        public List<StaffStoreLink> StaffStoreLinks { get; set; } = new List<StaffStoreLink>();
    }

    public class ReplStoreTenderTypeCurrencyResponse : ReplResponse
    {
        public List<StoreTenderTypeCurrency> StoreTenderTypeCurrencies { get; set; } = new List<StoreTenderTypeCurrency>();
    }

    public class ReplStoreTenderTypeResponse : ReplResponse
    {
        public List<StoreTenderType> StoreTenderTypes { get; set; } = new List<StoreTenderType>();
    }

    public class ReplStoreResponse : ReplResponse
    {
        public List<Store> Stores { get; set; } = new List<Store>();
    }

    public class ReplSystemSettingsResponse : ReplResponse
    {
        public List<SystemSettings> SystemSettings { get; set; } = new List<SystemSettings>();
    }

    public class ReplTaxSetupResponse : ReplResponse
    {
        public List<TaxSetup> TaxSetups { get; set; } = new List<TaxSetup>();
    }

    public class ReplTenderTypeResponse : ReplResponse
    {
        public List<ReplTenderType> TenderTypes { get; set; } = new List<ReplTenderType>();
    }

    public class ReplTerminalResponse : ReplResponse
    {
        public List<Terminal> Terminals { get; set; } = new List<Terminal>();
    }

    public class ReplUnitOfMeasureResponse : ReplResponse
    {
        public List<UnitOfMeasure> UnitOfMeasures { get; set; } = new List<UnitOfMeasure>();
    }
}
