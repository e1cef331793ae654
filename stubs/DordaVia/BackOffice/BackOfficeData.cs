// Stand-in for the DordaVia back office: everything it knows, kept as one JSON file in the app's data folder.
// The replicated tables hold the rows as the service sends them; the rest is what the online calls read and write.
using System.Collections.Generic;
using DordaVia.Contracts.Data.Inventory.Replication;
using DordaVia.Contracts.Data.POS;

namespace DordaViaServicePCL.BackOffice
{
    public class BackOfficeData
    {
        /// <summary>
        /// The replication counter: the last value given to a row's Rv when it was added, changed or deleted.
        /// </summary>
        public long Counter { get; set; }

        public List<Store> Stores { get; set; } = new List<Store>();
        public List<Terminal> Terminals { get; set; } = new List<Terminal>();
        public List<Staff> Staff { get; set; } = new List<Staff>();
        public List<StaffStoreLink> StaffStoreLinks { get; set; } = new List<StaffStoreLink>();
        public List<Currency> Currencies { get; set; } = new List<Currency>();
        public List<CurrencyExchRate> CurrencyExchRates { get; set; } = new List<CurrencyExchRate>();
        public List<TaxSetup> TaxSetups { get; set; } = new List<TaxSetup>();
        public List<ReplTenderType> TenderTypes { get; set; } = new List<ReplTenderType>();
        public List<StoreTenderType> StoreTenderTypes { get; set; } = new List<StoreTenderType>();
        public List<StoreTenderTypeCurrency> StoreTenderTypeCurrencies { get; set; } = new List<StoreTenderTypeCurrency>();
        public List<ItemCategory> ItemCategories { get; set; } = new List<ItemCategory>();
        public List<ProductGroup> ProductGroups { get; set; } = new List<ProductGroup>();
        public List<UnitOfMeasure> UnitOfMeasures { get; set; } = new List<UnitOfMeasure>();
        public List<Item> Items { get; set; } = new List<Item>();
        public List<ItemUOM> ItemUOMs { get; set; } = new List<ItemUOM>();
        public List<ItemVariantRegistration> ItemVariantRegistrations { get; set; } = new List<ItemVariantRegistration>();
        public List<ExtendedVariantValue> ExtendedVariantValues { get; set; } = new List<ExtendedVariantValue>();
        public List<Barcode> Barcodes { get; set; } = new List<Barcode>();
        public List<BarcodeMask> BarcodeMasks { get; set; } = new List<BarcodeMask>();
        public List<BarcodeMaskSegment> BarcodeMaskSegments { get; set; } = new List<BarcodeMaskSegment>();
        public List<Price> Prices { get; set; } = new List<Price>();
        public List<Plu> Plus { get; set; } = new List<Plu>();
        public List<Discount> Discounts { get; set; } = new List<Discount>();
        public List<SystemSettings> SystemSettings { get; set; } = new List<SystemSettings>();
        public List<Customer> Customers { get; set; } = new List<Customer>();
        public List<HospType> HospTypes { get; set; } = new List<HospType>();
        public List<HospDiningTblMainStatus> HospDiningTblMainStatuses { get; set; } = new List<HospDiningTblMainStatus>();
        public List<HospAction> HospActions { get; set; } = new List<HospAction>();
        public List<HospStatusActionSet> HospStatusActionSets { get; set; } = new List<HospStatusActionSet>();
        public List<HospStatusActionSetline> HospStatusActionSetlines { get; set; } = new List<HospStatusActionSetline>();
        public List<HospStatusColorSet> HospStatusColorSets { get; set; } = new List<HospStatusColorSet>();
        public List<HospStatusColorSetline> HospStatusColorSetlines { get; set; } = new List<HospStatusColorSetline>();
        public List<RestaurantMenuType> RestaurantMenuTypes { get; set; } = new List<RestaurantMenuType>();
        public List<HospStandardText> HospStandardTexts { get; set; } = new List<HospStandardText>();

        public List<DordaVia.Contracts.Data.POS.Inventory> Stock { get; set; } = new List<DordaVia.Contracts.Data.POS.Inventory>();
        public Dictionary<string, List<string>> CrossSelling { get; set; } = new Dictionary<string, List<string>>();
        public Dictionary<string, string> ItemImages { get; set; } = new Dictionary<string, string>();
        public List<Contact> Contacts { get; set; } = new List<Contact>();
        public Dictionary<string, List<PublishedOffer>> PublishedOffers { get; set; } = new Dictionary<string, List<PublishedOffer>>();
        public string MemberSchemeDescription { get; set; }

        public List<TransactionPOS> Sales { get; set; } = new List<TransactionPOS>();
        public List<SuspendedSale> Suspended { get; set; } = new List<SuspendedSale>();
        public List<TransactionPOS> SavedOrders { get; set; } = new List<TransactionPOS>();
        public List<ReplicateTransaction> OfflineSales { get; set; } = new List<ReplicateTransaction>();
        public List<Slip> Slips { get; set; } = new List<Slip>();
        public List<SentReceipt> SentReceipts { get; set; } = new List<SentReceipt>();
        public int LastTransactionNo { get; set; }
        public int LastReceiptNo { get; set; }
        public int LastContactNo { get; set; }
    }
}
