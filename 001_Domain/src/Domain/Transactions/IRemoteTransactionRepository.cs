/*
 * Back-office operations the device calls for transactions: calculating and posting retail and
 * hospitality transactions, splitting a hospitality payment by seat, suspending and recalling
 * transactions, printing and emailing receipts, sending slips, and reading the transaction
 * journal. Retail and hospitality have separate methods. Every hospitality method except
 * SuspendHospTransaction returns a HospTransactionActionResult, while the retail calculate and
 * post calls return a RetailTransactionActionResult.
 */
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// Transactions calculated, posted, suspended and printed by the back office.
    /// </summary>
    public interface IRemoteTransactionRepository
    {
        OffLineRetailTransactionActionResult PostOffLineRetailTransaction(RetailTransaction retailTransaction);
        RetailTransactionActionResult PostRetailTransaction(RetailTransaction retailTransaction);
        HospTransactionActionResult PostHospTransaction(HospTransaction hospTransaction);
        RetailTransactionActionResult RetailTransactionCalc(RetailTransaction retailTransaction);
        HospTransactionActionResult HospTransactionCalc(HospTransaction hospTransaction);
        HospTransactionActionResult SaveHospTransaction(HospTransaction hospTransaction, List<string> selectedMenuTypes, bool unlockTransaction);
        /// <summary>
        /// Unlike RetailTransactionCalc, this returns a RetailTransaction directly rather than a
        /// result object.
        /// </summary>
        RetailTransaction CalculateRefundTransaction(RetailTransaction retailTransaction);
        HospTransactionActionResult SplitPayHospTransaction(HospTransaction hospTransaction, string orderId, string seatToPayId);

        /// <summary>
        /// Suspends under a caller-supplied identifier and returns nothing;
        /// GetAllSuspendedTransactions lists the suspended transactions per store.
        /// </summary>
        void SuspendRetailTransaction(RetailTransaction retailTransaction, string identifier);
        void SuspendHospTransaction(HospTransaction hospTransaction, string identifier);
        /// <summary>
        /// The caller passes a transaction instance as emptyTransactionToOverwrite alongside the
        /// id; the retail version returns a RetailTransaction, while the hospitality one returns a
        /// result object.
        /// </summary>
        RetailTransaction GetSavedRetailTransaction(string id, RetailTransaction emptyTransactionToOverwrite);
        HospTransactionActionResult GetSavedHospTransaction(string id, HospTransaction emptyTransactionToOverwrite);
        List<SuspendedTransaction> GetAllSuspendedTransactions(string storeId);

        /// <summary>
        /// The two bool flags are passed through for customer and merchant payment-receipt copies;
        /// the returned string is whatever the back office sends back.
        /// </summary>
        string PrintReceipt(string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy);
        List<string> PrintBuffer(string storeId, string terminalId, string transactionNumber);
        bool EmailReceipt(string storeId, string terminalId, string transactionId, string eMail);
        string PrintTenderReceipt(TenderLine tenderLine, bool printAsCopy, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy);
        void PrintSettlement(string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo);
        bool SendSlip(string storeId, string terminalId, string receiptId, string transactionId, List<SlipPayment> slipPayments);

        /// <summary>
        /// The two bools choose mobile and stationary transactions; specificReceiptNumberToGet
        /// defaults to an empty string when omitted.
        /// </summary>
        List<TransactionJournalEntry> GetLatestTransactions(string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "");
        JournalTransaction GetJournalTransaction(string storeId, string terminalId, string transactionNumber);
        TransactionForStaticDisplay GetTransactionByReceiptNumber(string receiptNumber);
        List<TransactionForStaticDisplay> TransactionSearch(string cardId, string accountId, string search);
    }
}
