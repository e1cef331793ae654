/*
 * Declares the transaction service for retail and hospitality sales: creating transactions, adding
 * customers and items, suspending and recalling them, calculating and posting through
 * repositories, printing or emailing receipts, and keeping local history of transactions and
 * tender lines. Most remote operations take their repository as an argument instead of the service
 * holding one, so each caller picks the store a call reaches. Several retail operations are
 * declared three times: as a blocking call, with a TaskPool plus success and error callbacks, and
 * returning a Task. Hospitality calls carry a MobileMenu and return a HospTransactionActionResult
 * rather than the bare transaction.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public interface ITransactionService
    {
        /// <summary>
        /// Creating a retail transaction needs only the terminal; the hospitality variant also
        /// binds it to a dining table and a HospType.
        /// </summary>
        RetailTransaction CreateRetailTransaction(Terminal terminal);
        HospTransaction CreateHospTransaction(Terminal terminal, DiningTable diningTable, HospType hosptype);
        /// <summary>
        /// Returns a RetailTransaction, but the contract does not say whether it is the argument
        /// itself, so callers should keep the returned value.
        /// </summary>
        RetailTransaction AddCustomerToRetailTransaction(RetailTransaction transaction, Customer customer);
        RetailTransaction AddItemToRetailTransaction(RetailTransaction transaction, RetailItem item, decimal quantity);
        /// <summary>
        /// Items.Item resolves to MelriVik.Mobile.POS.Core.Domain.Items.Item, not the RetailItem
        /// used for retail lines, and an int coverId is passed as well.
        /// </summary>
        HospTransaction AddItemToHospTransaction(HospTransaction transaction, Items.Item item, decimal quantity, int coverId);
        /// <summary>
        /// Returns nothing, so a failed check can only surface as an exception or a change made to
        /// the transaction.
        /// </summary>
        void ValidateTransactionCanBeSuspendedRemotely(RetailTransaction transaction);
        void SuspendRetailTransactionRemotely(IRemoteTransactionRepository iRepository, RetailTransaction transaction, string identifier);
        void SuspendHospTransactionRemotely(IRemoteTransactionRepository iRepository, HospTransaction transaction, string identifier);
        List<SuspendedTransaction> GetAllSuspendedTransactions(IRemoteTransactionRepository iRepository, string storeId);
        HospTransactionActionResult SaveHospTransaction(IRemoteTransactionRepository iRepository, HospTransaction hospTransaction, List<string> selectedMenuTypes, bool unlockTransaction, MobileMenu mobileMenu);
        RetailTransaction GetSavedRetailTransactionRemotely(IRemoteTransactionRepository iRepository, string identifier, Terminal terminal);
        /// <summary>
        /// Takes the same terminal, table and HospType as CreateHospTransaction, plus an
        /// activeOrder string and a MobileMenu, and returns an action result instead of the
        /// transaction.
        /// </summary>
        HospTransactionActionResult GetHospTransactionNewOrRemotely(IRemoteTransactionRepository iRepository, string activeOrder, MobileMenu mobileMenu, Terminal terminal, DiningTable diningTable, HospType hospType);
        RetailTransactionActionResult CalculateRetailTransactionRemotely(IRemoteTransactionRepository iRepository, RetailTransaction transaction);
        HospTransactionActionResult CalculateHospTransactionRemotely(IRemoteTransactionRepository iRepository, HospTransaction transaction, MobileMenu mobileMenu);
        /// <summary>
        /// Unlike the other remote calls, posting takes an ITransactionRepository and an
        /// IRemoteTerminalRepository rather than an IRemoteTransactionRepository.
        /// </summary>
        RetailTransactionActionResult PostRetailTransactionRemotely(ITransactionRepository repository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction);
        HospTransactionActionResult PostHospTransactionRemotely(IRemoteTransactionRepository iRepository, HospTransaction transaction, MobileMenu mobileMenu);
        HospTransactionActionResult SplitPayHospTransaction(IRemoteTransactionRepository iRepository, MobileMenu mobileMenu, HospTransaction hospTransaction, string orderId, int seatToPayId);
        /// <summary>
        /// Returns a single string, while PrintBuffer returns a list of strings for the same store,
        /// terminal and transaction number.
        /// </summary>
        string PrintReceipt(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy);
        List<string> PrintBuffer(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber);
        bool EmailReceipt(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, string email);
        string PrintLatestTransactionReceipt(IRemoteTransactionRepository remoteRepo);
        string PrintTenderReceipt(IRemoteTransactionRepository remoteRepository, TenderLine tenderLine, bool printAsCopy,
            bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy);
        /// <summary>
        /// Takes only string keys, with no repository or transaction, and returns a Decimal, the
        /// System type behind decimal.
        /// </summary>
        Decimal PriceCheck(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode);
        string PrintLatestTenderReceipt(IRemoteTransactionRepository remoteRepository);
        bool SendSlip(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, List<SlipPayment> slipPayments);
        List<TransactionForStaticDisplay> TransactionSearch(string cardId, string accountId, string search);

        /// <summary>
        /// Unlike the remote calls, takes an ILocalTransactionRepository together with the
        /// transaction and returns a RetailTransaction.
        /// </summary>
        RetailTransaction LoadUnconcludedRetailTransaction(ILocalTransactionRepository iRepository,
            RetailTransaction transaction);

        /// <summary>
        /// These local save, delete and history methods take no repository, so the storage they use
        /// is fixed by the implementation.
        /// </summary>
        void SaveLocalRetailTransaction(RetailTransaction transaction);
        void DeleteLocalRetailTransaction(RetailTransaction transaction);
        void SaveTransactionToHistory(RetailTransaction transaction);
        void DeleteTransactionHistory();
        List<TransactionHistoryDTO> GetTransactionHistory();
        /// <summary>
        /// Tender history entries are keyed by a retail transaction id string, and removal takes
        /// the same id and TenderLine.
        /// </summary>
        void SaveTenderLineToTenderHistory(string retailTransactionId, TenderLine tenderLine);
        void RemoveTenderLineFromTenderHistory(string retailTransactionId, TenderLine tenderLine);
        void DeleteTenderHistory();
        List<TenderHistoryDTO> GetTenderHistory();
        /// <summary>
        /// specificReceiptNumberToGet is optional, and C# writes the default into each call site at
        /// compile time, so changing it reaches callers only when they are rebuilt.
        /// </summary>
        List<TransactionJournalEntry> GetLatestTransactions(IRemoteTransactionRepository remoteRepo, string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "");
        JournalTransaction GetJournalTransaction(IRemoteTransactionRepository remoteRepo, string storeId,
            string terminalId, string transactionNumber);
        /// <summary>
        /// Builds a TenderLine from values supplied directly (tender type, amount, card and EFT
        /// fields, staff, time and statuses), with no transaction or repository argument.
        /// </summary>
        TenderLine GetStandAloneTenderLine(TenderType tenderType, Money amount, string authCode, string cardNumber, string cardType,
            string eftMessage, string eftTransactionId, string terminalId, string staffId, DateTime dateTime,
            CardPayment.VerificationMethod eftVerificationMethod, AuthorizationStatus authorizationStatus,
            PaymentTransactionType transactionType, Dictionary<string, string> eftReceiptInfo);

        void PrintSettlement(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo);

        /// <summary>
        /// Returns only a bool, and the transaction to refund is named by its own store id,
        /// transaction number and terminal id.
        /// </summary>
        bool RefundTransaction(IRemoteTransactionRepository remoteRepo, string id, string storeId, string terminalId,
            string staffId, DateTime transDate, string currencyCode, string transToRefundStoreId,
            string transToRefundTransactionNo, string transToRefundTerminalId, Dictionary<string, string> receiptInfo);

        //Async Methods
        void SuspendRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository,
            RetailTransaction transaction, string identifier, TaskPool taskPool,
            Action onSuccess, Action<Exception> onError);

        /// <summary>
        /// The callback overloads return void and report either through onSuccess, with the
        /// blocking method's result type, or through onError, with the Exception; each also takes a
        /// TaskPool.
        /// </summary>
        void GetAllSuspendedTransactionsAsync(IRemoteTransactionRepository iRepository, string storeId,
            TaskPool taskPool, Action<List<SuspendedTransaction>> onSuccess, Action<Exception> onError);

        void GetSavedRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository, string identifier,
            Terminal terminal, TaskPool taskPool, Action<RetailTransaction> onSuccess, Action<Exception> onError);

        void CalculateRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository,
            RetailTransaction transaction,
            TaskPool taskPool, Action<RetailTransactionActionResult> onSuccess, Action<Exception> onError);

        void PostRetailTransactionRemotelyAsync(ITransactionRepository repository,
            IRemoteTerminalRepository terminalRepository, RetailTransaction transaction,
            TaskPool taskPool,
            Action<RetailTransactionActionResult> onSuccess, Action<Exception> onError);

        /// <summary>
        /// PrintReceiptAsync, EmailReceiptAsync and PrintLatestTransactionReceiptAsync have only
        /// the callback form; no Task-returning version is declared.
        /// </summary>
        void PrintReceiptAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId,
            string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy,
            TaskPool taskPool, Action<string> onSuccess, Action<Exception> onError);

        void EmailReceiptAsync(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction,
            string email, TaskPool taskPool, Action<bool> onSuccess, Action<Exception> onError);

        void PrintLatestTransactionReceiptAsync(IRemoteTransactionRepository remoteRepo,
            TaskPool taskPool, Action<string> onSuccess, Action<Exception> onError);

        /// <summary>
        /// The Task-returning overloads share names with the callback ones, and C# tells them apart
        /// by their parameter lists, since return type alone cannot distinguish overloads.
        /// </summary>
        System.Threading.Tasks.Task SuspendRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository,
            RetailTransaction transaction, string identifier);

        System.Threading.Tasks.Task<RetailTransaction> GetSavedRetailTransactionRemotelyAsync(
            IRemoteTransactionRepository iRepository, string identifier, Terminal terminal);

        System.Threading.Tasks.Task<List<SuspendedTransaction>> GetAllSuspendedTransactionsAsync(
            IRemoteTransactionRepository iRepository, string storeId);

        /// <summary>
        /// Keeps the same repository pair as the blocking PostRetailTransactionRemotely.
        /// </summary>
        System.Threading.Tasks.Task<RetailTransactionActionResult> PostRetailTransactionRemotelyAsync(
            ITransactionRepository repository,
            IRemoteTerminalRepository terminalRepository, RetailTransaction transaction);

        System.Threading.Tasks.Task<RetailTransactionActionResult> CalculateRetailTransactionRemotelyAsync(
            IRemoteTransactionRepository iRepository,
            RetailTransaction transaction);

    }
}
