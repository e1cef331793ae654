/*
 * Runs the terminal's data replication from the POS service. ReplicateAll walks the retail tables,
 * ReplicateAllHosp walks the hospitality tables, and DeleteAll calls DeleteAll on the local import
 * and transaction repositories. Each step builds a new replicator or repository, calls it once and
 * drops it, so the steps share no state here beyond the storeId, terminalId, fullReplication and
 * batchSize passed in. Before most replication steps the optional status callback receives the
 * ReplicationTable value of the table about to start. Everything runs in sequence on the caller's
 * thread with no error handling, so an exception from any step ends the call and leaves the
 * remaining tables untouched.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using System;

namespace Infrastructure.Replication
{
    public class Main
    {
        /// <summary>
        /// Identifies a table to the status callback. The run order comes from the call sequences
        /// in ReplicateAll and ReplicateAllHosp, not from member order. Inserting or reordering
        /// members does change their underlying int values, which matters to any caller that stores
        /// or compares them as numbers.
        /// </summary>
        public enum ReplicationTable
        {
            Currency,
            Customer,
            Discount,
            ItemCategory,
            ProductGroup,
            Staff,
            Store,
            StoreTenderType,
            TaxSetup,
            TenderType,
            UnitOfMeasure,
            Plu,
            ExtendedVariantValue,
            ItemVariantRegistration,
            Barcode,
            Item,
            Price,
            SystemSettings,
            Terminal,
            HospAction,
            HospDiningTblMainStatus,
            HospStatusActionSet,
            HospStatusActionSetline,
            HospStatusColorSet,
            HospStatusColorSetline,
            HospType,
            RestaurantMenuType,
            StaffStoreLink,
            CurrencyExchRate,
            StoreTenderTypeCurrency,
            HospStandardText,
            ItemUom
        }

        public Main(string securityToken)
        {
        }

        /// <summary>
        /// Replicates the retail tables in the order written. fullReplication and batchSize go to
        /// every step that takes them, storeId scopes the store-bound steps, and terminalId reaches
        /// only the barcode mask, barcode mask segment and item unit-of-measure steps. Nothing
        /// rolls back finished steps, so moving a step changes which tables are fresh when a later
        /// one fails.
        /// </summary>
        public void ReplicateAll(string storeId, string terminalId, bool fullReplication, int batchSize, Action<ReplicationTable> statusCallback = null)
        {
            // The callback fires before the replicator is created, so it names the table that is
            // starting rather than one that has finished. A callback that throws stops the run
            // before that table is read.
            DoCallback(statusCallback, ReplicationTable.Currency);
            CurrencyReplication currencyReplication = new CurrencyReplication();
            // Currency, store, tax setup, tender type and unit of measure are replicated without a
            // storeId in this method, so no store filter is passed for them.
            currencyReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.CurrencyExchRate);
            CurrencyExchRateReplication currencyExchRateReplication = new CurrencyExchRateReplication();
            currencyExchRateReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.StoreTenderTypeCurrency);
            StoreTenderTypeCurrencyReplication storeTenderTypeCurrencyReplication = new StoreTenderTypeCurrencyReplication();
            // Store tender type currencies, unlike the currency and exchange-rate tables before
            // them, are requested for the given store.
            storeTenderTypeCurrencyReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Discount);
            DiscountReplication discountReplication = new DiscountReplication();
            discountReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ItemCategory);
            ItemCategoryReplication itemCategoryReplication = new ItemCategoryReplication();
            itemCategoryReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ProductGroup);
            ProductGroupReplication productGroupReplication = new ProductGroupReplication();
            productGroupReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Staff);
            StaffReplication staffReplication = new StaffReplication();
            staffReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Store);
            StoreReplication storeReplication = new StoreReplication();
            storeReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.StoreTenderType);
            StoreTenderTypeReplication storeTenderTypeReplication = new StoreTenderTypeReplication();
            storeTenderTypeReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.TaxSetup);
            TaxSetupReplication taxSetupReplication = new TaxSetupReplication();
            taxSetupReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.TenderType);
            TenderTypeReplication tenderTypeReplication = new TenderTypeReplication();
            tenderTypeReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.UnitOfMeasure);
            UnitOfMeasureReplication unitOfMeasureReplication = new UnitOfMeasureReplication();
            unitOfMeasureReplication.Replicate(fullReplication, batchSize);

            // PLU, extended variant values, variant registrations and barcodes come before Item in
            // this sequence; item units of measure and prices come after it.
            DoCallback(statusCallback, ReplicationTable.Plu);
            PluReplication pluReplication = new PluReplication();
            pluReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ExtendedVariantValue);
            ExtendedVariantValueReplication extendedVariantValueReplication = new ExtendedVariantValueReplication();
            extendedVariantValueReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ItemVariantRegistration);
            ItemVariantRegistrationReplication itemVariantRegistrationtReplication = new ItemVariantRegistrationReplication();
            itemVariantRegistrationtReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Barcode);
            BarcodeReplication barcodeReplication = new BarcodeReplication();
            barcodeReplication.Replicate(storeId, fullReplication, batchSize);

            // Barcode masks and mask segments have no ReplicationTable member and raise no
            // callback, so a progress display still shows Barcode while they run. Both take
            // terminalId as well as storeId.
            BarcodeMaskReplication barcodeMaskReplication = new BarcodeMaskReplication();
            barcodeMaskReplication.Replicate(storeId, terminalId, fullReplication, batchSize);

            BarcodeMaskSegmentReplication barcodeMaskSegmentReplication = new BarcodeMaskSegmentReplication();
            barcodeMaskSegmentReplication.Replicate(storeId, terminalId, fullReplication, batchSize);

            // If this step throws, every table from Currency through the barcode mask segments is
            // already refreshed. Item units of measure, prices, system settings and terminal are
            // left as they were.
            DoCallback(statusCallback, ReplicationTable.Item);
            ItemReplication itemReplication = new ItemReplication();
            itemReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.ItemUom);
            ItemUOMReplication itemUOMReplication = new ItemUOMReplication();
            itemUOMReplication.Replicate(storeId, terminalId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.Price);
            PriceReplication priceReplication = new PriceReplication();
            priceReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.SystemSettings);
            SystemSettingsReplication systemSettingsReplication = new SystemSettingsReplication();
            // System settings take none of this method's arguments, so storeId, fullReplication
            // and batchSize do not affect this step.
            systemSettingsReplication.Replicate();

            DoCallback(statusCallback, ReplicationTable.Terminal);
            TerminalReplication terminalReplication = new TerminalReplication();
            // Terminal is the last step, so a failure in any earlier step leaves the terminal
            // table unrefreshed.
            terminalReplication.Replicate(storeId, fullReplication, batchSize);
        }

        /// <summary>
        /// Replicates the hospitality tables. It is a separate entry point that ReplicateAll does
        /// not call, so a caller wanting both runs must make both calls. It takes no terminalId.
        /// The first seven steps pass no storeId, while the restaurant menu type, staff-store link
        /// and standard text steps are scoped to the given store.
        /// </summary>
        public void ReplicateAllHosp(string storeId, bool fullReplication, int batchSize, Action<ReplicationTable> statusCallback = null)
        {
            // Same pattern as ReplicateAll: the callback names each table before its replicator is
            // created and called.
            DoCallback(statusCallback, ReplicationTable.HospAction);
            HospActionReplication hospActionReplication = new HospActionReplication();
            hospActionReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HospDiningTblMainStatus);
            HospDiningTblMainStatusReplication hospDiningTblMainStatusReplication = new HospDiningTblMainStatusReplication();
            hospDiningTblMainStatusReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HospStatusActionSet);
            HospStatusActionSetReplication hospStatusActionSetReplication = new HospStatusActionSetReplication();
            hospStatusActionSetReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HospStatusActionSetline);
            HospStatusActionSetlineReplication hospStatusActionSetlineReplication = new HospStatusActionSetlineReplication();
            hospStatusActionSetlineReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HospStatusColorSet);
            HospStatusColorSetReplication hospStatusColorSetReplication = new HospStatusColorSetReplication();
            hospStatusColorSetReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HospStatusColorSetline);
            HospStatusColorSetlineReplication hospStatusColorSetlineReplication = new HospStatusColorSetlineReplication();
            hospStatusColorSetlineReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HospType);
            HospTypeReplication hospTypeReplication = new HospTypeReplication();
            hospTypeReplication.Replicate(fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.RestaurantMenuType);
            RestaurantMenuTypeReplication restaurantMenuTypeReplication = new RestaurantMenuTypeReplication();
            restaurantMenuTypeReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.StaffStoreLink);
            StaffStoreLinkReplication staffStoreLinkReplication = new StaffStoreLinkReplication();
            staffStoreLinkReplication.Replicate(storeId, fullReplication, batchSize);

            DoCallback(statusCallback, ReplicationTable.HospStandardText);
            HospStandardTextReplication hospStandardTextReplication = new HospStandardTextReplication();
            hospStandardTextReplication.Replicate(storeId, fullReplication, batchSize);
        }

        /// <summary>
        /// Calls DeleteAll on one repository per table, in the order written. It covers every table
        /// the two replication methods fill except system settings. It also covers customers and
        /// the transaction, transaction line and transaction discount line tables, which no step in
        /// this class refills, so local transactions are gone after the call. Nothing here wraps
        /// the calls together, so an exception partway leaves the earlier tables cleared and the
        /// later ones intact.
        /// </summary>
        public void DeleteAll()
        {
            TerminalImportRepository terminalImportRepository = new TerminalImportRepository();
            terminalImportRepository.DeleteAll();

            BarcodeImportRepository barcodeImportRepository = new BarcodeImportRepository();
            barcodeImportRepository.DeleteAll();

            BarcodeMaskImportRepository barcodeMaskImportRepository = new BarcodeMaskImportRepository();
            barcodeMaskImportRepository.DeleteAll();

            BarcodeMaskSegmentImportRepository barcodeMaskSegmentImportRepository = new BarcodeMaskSegmentImportRepository();
            barcodeMaskSegmentImportRepository.DeleteAll();

            CurrencyImportRepository currencyImportRepository = new CurrencyImportRepository();
            currencyImportRepository.DeleteAll();

            CustomerImportRepository customerImportRepository = new CustomerImportRepository();
            customerImportRepository.DeleteAll();

            DiscountsImportRepository discountsImportRepository = new DiscountsImportRepository();
            discountsImportRepository.DeleteAll();

            ExtendedVariantValueImportRepository extendedVariantValueImportRepository = new ExtendedVariantValueImportRepository();
            extendedVariantValueImportRepository.DeleteAll();

            ItemImportRepository itemImportRepository = new ItemImportRepository();
            itemImportRepository.DeleteAll();

            ItemUOMImportRepository itemUOMImportRepository = new ItemUOMImportRepository();
            itemUOMImportRepository.DeleteAll();

            ItemCategoriesImportRepository itemCategoryImportRepository = new ItemCategoriesImportRepository();
            itemCategoryImportRepository.DeleteAll();

            ItemVariantRegistrationImportRepository itemVariantRegistrationImportRepository = new ItemVariantRegistrationImportRepository();
            itemVariantRegistrationImportRepository.DeleteAll();

            PluImportRepository pluImportRepository = new PluImportRepository();
            pluImportRepository.DeleteAll();

            PriceImportRepository priceImportRepository = new PriceImportRepository();
            priceImportRepository.DeleteAll();

            ProductGroupImportRepository productGroupImportRepository = new ProductGroupImportRepository();
            productGroupImportRepository.DeleteAll();

            StaffImportRepository staffImportRepository = new StaffImportRepository();
            staffImportRepository.DeleteAll();

            StoreImportRepository storeImportRepository = new StoreImportRepository();
            storeImportRepository.DeleteAll();

            StoreTenderTypeImportRepository storeTenderTypeImportRepository = new StoreTenderTypeImportRepository();
            storeTenderTypeImportRepository.DeleteAll();

            TaxSetupImportRepository taxSetupImportRepository = new TaxSetupImportRepository();
            taxSetupImportRepository.DeleteAll();

            TenderTypeImportRepository tenderTypeImportRepository = new TenderTypeImportRepository();
            tenderTypeImportRepository.DeleteAll();

            TransRepository transRepository = new TransRepository();
            transRepository.DeleteAll();

            TransactionDiscountLineRepository transactionDiscountLineRepository = new TransactionDiscountLineRepository();
            transactionDiscountLineRepository.DeleteAll();

            TransactionLineRepository transactionLineRepository = new TransactionLineRepository();
            transactionLineRepository.DeleteAll();

            UnitOfMeasureImportRepository unitOfMeasureImportRepository = new UnitOfMeasureImportRepository();
            unitOfMeasureImportRepository.DeleteAll();

            HospActionImportRepository hospActionImportRepository = new HospActionImportRepository();
            hospActionImportRepository.DeleteAll();

            HospDiningTblMainStatusImportRepository hospDiningTblMainStatusImportRepository = new HospDiningTblMainStatusImportRepository();
            hospDiningTblMainStatusImportRepository.DeleteAll();

            HospStatusActionSetImportRepository hospStatusActionSetImportRepository = new HospStatusActionSetImportRepository();
            hospStatusActionSetImportRepository.DeleteAll();

            HospStatusActionSetlineImportRepository hospStatusActionSetlineImportRepository = new HospStatusActionSetlineImportRepository();
            hospStatusActionSetlineImportRepository.DeleteAll();

            HospStatusColorSetImportRepository hospStatusColorSetImportRepository = new HospStatusColorSetImportRepository();
            hospStatusColorSetImportRepository.DeleteAll();

            HospStatusColorSetlineImportRepository hospStatusColorSetlineImportRepository = new HospStatusColorSetlineImportRepository();
            hospStatusColorSetlineImportRepository.DeleteAll();

            HospTypeImportRepository hospTypeImportRepository = new HospTypeImportRepository();
            hospTypeImportRepository.DeleteAll();

            HospStandardTextImportRepository hospStandardTextImportRepository = new HospStandardTextImportRepository();
            hospStandardTextImportRepository.DeleteAll();

            RestaurantMenuTypeImportRepository restaurantMenuTypeImportRepository = new RestaurantMenuTypeImportRepository();
            restaurantMenuTypeImportRepository.DeleteAll();

            StaffStoreLinkImportRepository staffStoreLinkImportRepository = new StaffStoreLinkImportRepository();
            staffStoreLinkImportRepository.DeleteAll();

            CurrencyExchRateImportRepository currencyExchRateImportRepository = new CurrencyExchRateImportRepository();
            currencyExchRateImportRepository.DeleteAll();

            StoreTenderTypeCurrencyImportRepository storeTenderTypeCurrencyImportRepository = new StoreTenderTypeCurrencyImportRepository();
            storeTenderTypeCurrencyImportRepository.DeleteAll();
        }

        /// <summary>
        /// Lets every step pass the callback unchecked: null is skipped. Otherwise the callback
        /// runs synchronously on the replicating thread, so a slow callback delays the next table
        /// and an exception from it propagates out of the run.
        /// </summary>
        private void DoCallback(Action<ReplicationTable> statusCallback, ReplicationTable table)
        {
            if (statusCallback != null)
            {
                statusCallback(table);
            }
        }
    }
}
