/*
 * Serves transaction calls in training mode. Calculations and receipt look-ups go to a
 * TransactionRepository, posts, prints and e-mails are answered without contacting it, and
 * suspended sales are kept in memory. Suspending has the service calculate the sale, then stores
 * the resulting TransactionPOS under the caller's identifier, along with a summary for the recall
 * list. Recalling removes both and rebuilds the domain transaction from the stored TransactionPOS.
 * The two static collections are shared by every instance, guarded by a single lock on the
 * dictionary, and last only as long as the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using SlipPayment = MelriVik.Mobile.POS.Core.Domain.Transactions.SlipPayment;
using SuspendedTransaction = MelriVik.Mobile.POS.Core.Domain.Transactions.SuspendedTransaction;
using TenderLine = MelriVik.Mobile.POS.Core.Domain.Transactions.TenderLine;

namespace Infrastructure.Data.WS.Transactions
{
    /// <summary>
    /// The back office in training mode: sales are calculated by the back office as usual, but nothing a training sale
    /// does reaches its books. A posted sale is only calculated, a suspended sale is kept on the device until it is
    /// recalled, and no receipt is printed or sent. Hospitality is not offered in training mode.
    /// </summary>
    public class TrainingTransactionRepository : BaseWSRepository, IRemoteTransactionRepository, ITransactionRepository
    {
        /// <summary>
        /// Keyed by the suspend identifier; holds the calculated TransactionPOS from which the sale
        /// is rebuilt on recall.
        /// </summary>
        private static readonly Dictionary<string, TransactionPOS> suspendedTransactions = new Dictionary<string, TransactionPOS>();
        /// <summary>
        /// Summaries for listing, kept in step with the dictionary under the dictionary's lock,
        /// with one entry per identifier.
        /// </summary>
        private static readonly List<SuspendedTransaction> suspendedTransactionList = new List<SuspendedTransaction>();

        /// <summary>
        /// Handles the calls that training mode passes through unchanged.
        /// </summary>
        private readonly TransactionRepository transactionRepository = new TransactionRepository();

        //-----POST-----

        public OffLineRetailTransactionActionResult PostOffLineRetailTransaction(RetailTransaction retailTransaction)
        {
            // Echoes the sale's own id and transaction number back as if it had been posted
            // offline; nothing is stored.
            return new OffLineRetailTransactionActionResult()
            {
                ID = retailTransaction.Id,
                TransactionNumber = retailTransaction.TransactionNumber
            };
        }

        public RetailTransactionActionResult PostRetailTransaction(RetailTransaction retailTransaction)
        {
            // For the same sale, posting returns the same result as RetailTransactionCalc.
            return transactionRepository.RetailTransactionCalc(retailTransaction);
        }

        public RetailTransactionActionResult RetailTransactionCalc(RetailTransaction retailTransaction)
        {
            return transactionRepository.RetailTransactionCalc(retailTransaction);
        }

        public RetailTransaction CalculateRefundTransaction(RetailTransaction retailTransaction)
        {
            return transactionRepository.CalculateRefundTransaction(retailTransaction);
        }

        //-----Suspend transactions-----

        public void SuspendRetailTransaction(RetailTransaction retailTransaction, string identifier)
        {
            TransactionPOS transactionPOS;
            try
            {
                // The service's calculation supplies the totals stored with the suspended sale.
                // Any failure here is turned into a suspend error before anything is stored, and a
                // network error becomes NetworkCommunicationException.
                transactionPOS = new POS().TransactionCalc(new TransactionFactory().BuildTransaction(retailTransaction, null));
            }
            catch (Exception ex)
            {
                throw ProcessException(ex, UIErrorMsgCode.SuspendTransaction);
            }

            lock (suspendedTransactions)
            {
                // Suspending twice with the same identifier replaces the earlier sale, and
                // RemoveAll keeps the list at one summary per identifier.
                suspendedTransactions[identifier] = transactionPOS;
                suspendedTransactionList.RemoveAll(x => x.Id == identifier);
                // VatAmount is gross minus net, so gross 125 and net 100 give 25. The discount is
                // the sum of the line discounts, and Date is the device's local time of
                // suspension.
                suspendedTransactionList.Add(new SuspendedTransaction(identifier)
                {
                    Amount = transactionPOS.GrossAmountRO,
                    CurrencyCode = transactionPOS.CurrencyCode,
                    CustomerId = transactionPOS.CustomerId,
                    Date = DateTime.Now,
                    DiscountAmount = transactionPOS.TransactionLines.Sum(x => x.DiscountAmount),
                    NetAmount = transactionPOS.NetAmountRO,
                    VatAmount = transactionPOS.GrossAmountRO - transactionPOS.NetAmountRO,
                    ReceiptNumber = transactionPOS.ReceiptNumber,
                    SearchKey = identifier,
                    StoreId = transactionPOS.StoreId,
                    StoreName = retailTransaction.Terminal.Store.Name,
                    Terminal = transactionPOS.TerminalId,
                    Staff = transactionPOS.StaffId
                });
            }
        }

        public RetailTransaction GetSavedRetailTransaction(string id, RetailTransaction emptyTransactionToOverwrite)
        {
            TransactionPOS transactionPOS;
            lock (suspendedTransactions)
            {
                // An unknown id, including one that has already been recalled, throws
                // SuspendedTransactionNotFoundException.
                if (!suspendedTransactions.TryGetValue(id, out transactionPOS))
                {
                    throw new SuspendedTransactionNotFoundException();
                }
                // Recalling takes the sale out of both collections, so each suspended sale can be
                // recalled once.
                suspendedTransactions.Remove(id);
                suspendedTransactionList.RemoveAll(x => x.Id == id);
            }
            // The factory fills emptyTransactionToOverwrite from the stored TransactionPOS. This
            // runs after the lock is released, because the entry has already been removed.
            return new TransactionFactory().BuildTransaction(emptyTransactionToOverwrite, transactionPOS, false);
        }

        public List<SuspendedTransaction> GetAllSuspendedTransactions(string storeId)
        {
            lock (suspendedTransactions)
            {
                // Filters by store and returns a new list, so callers can enumerate it while other
                // threads suspend or recall sales.
                return suspendedTransactionList.Where(x => x.StoreId == storeId).ToList();
            }
        }

        //-----Print-----

        public string PrintReceipt(string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            // Returns no receipt text in training mode; callers get an empty string.
            return string.Empty;
        }

        public bool EmailReceipt(string storeId, string terminalId, string transactionId, string eMail)
        {
            // Reports that no e-mail was sent.
            return false;
        }

        //-----Search / Inquiry-----

        public TransactionForStaticDisplay GetTransactionByReceiptNumber(string receiptNumber)
        {
            // Passed unchanged to TransactionRepository.
            return transactionRepository.GetTransactionByReceiptNumber(receiptNumber);
        }

        #region Not offered in training mode

        /// <summary>
        /// Every member in this region throws NotImplementedException, so training-mode callers
        /// must not reach any of them.
        /// </summary>
        public HospTransactionActionResult PostHospTransaction(HospTransaction hospTransaction)
        {
            throw new NotImplementedException();
        }

        public HospTransactionActionResult HospTransactionCalc(HospTransaction hospTransaction)
        {
            throw new NotImplementedException();
        }

        public HospTransactionActionResult SaveHospTransaction(HospTransaction hospTransaction, List<string> selectedMenuTypes, bool unlockTransaction)
        {
            throw new NotImplementedException();
        }

        public HospTransactionActionResult SplitPayHospTransaction(HospTransaction hospTransaction, string orderId, string seatToPayId)
        {
            throw new NotImplementedException();
        }

        public void SuspendHospTransaction(HospTransaction hospTransaction, string identifier)
        {
            throw new NotImplementedException();
        }

        public HospTransactionActionResult GetSavedHospTransaction(string id, HospTransaction emptyTransactionToOverwrite)
        {
            throw new NotImplementedException();
        }

        public List<string> PrintBuffer(string storeId, string terminalId, string transactionNumber)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws, unlike PrintReceipt, which returns an empty string; tender receipts have to be
        /// skipped in training mode.
        /// </summary>
        public string PrintTenderReceipt(TenderLine tenderLine, bool printAsCopy, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            throw new NotImplementedException();
        }

        public void PrintSettlement(string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo)
        {
            throw new NotImplementedException();
        }

        public bool SendSlip(string storeId, string terminalId, string receiptId, string transactionId, List<SlipPayment> slipPayments)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The transaction journal is not available in training mode; this throws whatever the
        /// arguments are.
        /// </summary>
        public List<TransactionJournalEntry> GetLatestTransactions(string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "")
        {
            throw new NotImplementedException();
        }

        public JournalTransaction GetJournalTransaction(string storeId, string terminalId, string transactionNumber)
        {
            throw new NotImplementedException();
        }

        public List<TransactionForStaticDisplay> TransactionSearch(string cardId, string accountId, string search)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
