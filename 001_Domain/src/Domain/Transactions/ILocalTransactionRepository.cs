/*
 * Device-side storage for the transaction domain. It covers price and tax lookups for the
 * calculators, loading, saving and deleting the unconcluded transaction, and transaction and
 * tender history. It also keeps transactions stored offline, with methods to count them, fetch the
 * first, mark them emailed or posted, and delete them.
 */
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// Transactions, prices and tax setup kept on the device.
    /// </summary>
    public interface ILocalTransactionRepository
    {
        /// <summary>
        /// NAVPriceCalculator treats a zero result as no price found; it retries with an empty
        /// discount group and then falls back to the item's unit price.
        /// </summary>
        decimal GetItemPrice(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode);
        /// <summary>
        /// The keys are business tax group, a semicolon and product tax group; the values are
        /// percentage text that VATTaxCalculator parses with the current culture.
        /// </summary>
        Dictionary<string, string> GetTaxSetup();

        RetailTransaction LoadUnconcludedRetailTransaction(RetailTransaction baseTrans);
        void Save(RetailTransaction transaction);
        void Delete(RetailTransaction transaction);

        void SaveToTransactionHistory(RetailTransaction transaction);
        void DeleteTransactionHistory();
        List<TransactionHistoryDTO> GetTransactionHistory();

        void SaveTenderLineToTenderHistory(string retailTransactionId, TenderLine tenderLine);
        void RemoveTenderLineFromTenderHistory(string retailTransactionId, TenderLine tenderLine);
        void DeleteTenderHistory();
        List<TenderHistoryDTO> GetTenderHistory();

        void PostOffLineTransaction(OffLineTransaction transaction);
        void UpdateTransactionEmail(RetailTransaction transaction, string email, global::Domain.ILocalServiceContext context = null);
        void MarkOffLineTransactionEmailAsSent(string transactionID, global::Domain.ILocalServiceContext context = null);
        /// <summary>
        /// Takes the new id and transaction number to record for the posted transaction.
        /// </summary>
        void MarkOffLineTransactionAsPosted(string transactionID, string newID, string newTransactionNumber, global::Domain.ILocalServiceContext context = null);
        long GetOffLineTransactonCount(global::Domain.ILocalServiceContext context = null);
        OffLineTransaction GetFirstOffLineTransaction(bool recursive, global::Domain.ILocalServiceContext context = null);
        void DeleteOffLineTransaction(string id, bool recursive, global::Domain.ILocalServiceContext context = null);
    }
}
