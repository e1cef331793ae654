/*
 * Coordinates the life cycle of retail and hospitality point-of-sale transactions. It creates them
 * with price and tax calculators over a local repository, adds lines, and hands them to remote or
 * local repositories to calculate, suspend, save, post, print, email and look up. Retail suspends
 * and posts first ask GenerateReceiptID for a receipt number, then call the repository, then store
 * any newly assigned number in device settings under PreviousReceiptIDKey so the next request can
 * pass it on. Every hospitality result from the remote repository passes through
 * BuildHospTransactionUnknownSaleLineItems, which swaps placeholder items for items cloned from
 * the mobile menu and recalculates. Many remote operations also exist as Task.Run wrappers, or as
 * callback variants that run on a TaskPool and report back on the caller's synchronization
 * context.
 */
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Price;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Tax;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// All Transaction aspects are handled by this service. Retail as well as Hospitality
    /// </summary>
    public class TransactionService
    {
        /// <summary>
        /// Settings key for the receipt number last assigned by GenerateReceiptID.
        /// GenerateReceiptID reads it, and the suspend and post methods overwrite it only when that
        /// same call assigned a new number.
        /// </summary>
        public const string PreviousReceiptIDKey = "PreviousReceiptID"; //Used for storing PreviousReceiptID in the DeviceSettings

        /// <summary>
        /// Local repository from the constructor. It feeds the calculators built for new
        /// transactions, PriceCheck, and the transaction and tender history lists. Several methods
        /// take a parameter with the same name, and inside them that parameter hides this field.
        /// </summary>
        private ILocalTransactionRepository iRepository;

        public TransactionService(ILocalTransactionRepository iRepository)
        {
            this.iRepository = iRepository;
        }

        /// <summary>
        /// Synchronous remote lookup that returns the repository's result as is.
        /// GetTransactionByReceiptNumberAsync runs it on a thread-pool thread.
        /// </summary>
        public TransactionForStaticDisplay GetTransactionByReceiptNumber(IRemoteTransactionRepository remoteRepository, string receiptNumber)
        {
            return remoteRepository.GetTransactionByReceiptNumber(receiptNumber);
        }

        /// <summary>
        /// Private, and reached only through CalculateRefundTransactionAsync, which runs it on a
        /// thread-pool thread. The repository's refund transaction is returned unchanged.
        /// </summary>
        private RetailTransaction CalculateRefundTransaction(IRemoteTransactionRepository remoteRepository, RetailTransaction retailTransaction)
        {
            return remoteRepository.CalculateRefundTransaction( retailTransaction);
        }

        /// <summary>
        /// Each call builds new price and tax calculator instances over the local repository, so no
        /// two transactions created here share calculators. GetSavedRetailTransactionRemotely also
        /// uses it to get a blank shell for the remote load.
        /// </summary>
        public  RetailTransaction CreateRetailTransaction(Terminal terminal)
        {
            return new RetailTransaction(terminal,
                new NAVPriceCalculator(iRepository),
                new VATTaxCalculator(iRepository));
        }

        /// <summary>
        /// The id, caption, cover count and seating capacity are read from the table, and the id
        /// from the hospitality type, once at creation. Both diningTable and hosptype are
        /// dereferenced, so neither may be null.
        /// </summary>
        public HospTransaction CreateHospTransaction(Terminal terminal, DiningTable diningTable, HospType hosptype)
        {
            return new HospTransaction(terminal,
                new NAVPriceCalculator(iRepository),
                new VATTaxCalculator(iRepository),
                diningTable.Id,
                diningTable.Caption,
                diningTable.NumberOfCovers,
                diningTable.SeatingCapacity,
                hosptype.Id);
        }

        /// <summary>
        /// After transaction is initiated you need to manually add Customer to it with this method
        /// </summary>
        public RetailTransaction AddCustomerToRetailTransaction(RetailTransaction transaction, Customer customer)
        {
            // The flag true is passed straight to AddCustomer. The same instance is changed in
            // place and returned, so calls can be chained.
            transaction.AddCustomer(customer, true);
            return transaction;
        }

        public RetailTransaction AddItemToRetailTransaction(RetailTransaction transaction, RetailItem item, decimal quantity, int originalTransactionLineNo = 0)
        {
            // originalTransactionLineNo is passed through unchanged and is 0 when the caller gives
            // none. The transaction is changed in place and also returned.
            transaction.AddSaleLine(item, quantity, originalTransactionLineNo);            
            return transaction;
        }

        public RetailTransaction AddIncomeExpenseToRetailTransaction(RetailTransaction transaction, string accountNumber, decimal amount, string tenderLineReference)
        {
            // Account number, amount and reference go to the transaction unchanged, and nothing is
            // checked at this level.
            transaction.AddIncomeExpenseLine(accountNumber, amount, tenderLineReference);
            return transaction;
        }

        public HospTransaction AddItemToHospTransaction(HospTransaction transaction, Items.Item item, decimal quantity, int seatId)
        {
            // Unlike the retail variant, the third argument is a seat id, and the item may be any
            // Items.Item rather than only a RetailItem.
            transaction.AddSaleLine(item, quantity, seatId);            
            return transaction;
        }

        public void ValidateTransactionCanBeSuspendedRemotely(RetailTransaction transaction)
        {
            // A null transaction is rejected here with its own exception type before the
            // transaction's own check runs. This method returns nothing, so any failed check can
            // only surface as an exception.
            if (transaction == null) throw new SuspendNullTransactionException();
            transaction.CanTransactionBeSuspendedRemotely();
        }

        /// <summary>
        /// Runs in order: receipt number, then the remote suspend, then the settings update. If
        /// GenerateReceiptID throws anything other than NotImplementedException, or the suspend
        /// call throws, the stored previous receipt id is left as it was.
        /// </summary>
        public void SuspendRetailTransactionRemotely(IRemoteTransactionRepository transactionRepository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction, string identifier)
        {
            //get ReceiptID and set it to the transaction
            string receiptID = GenerateReceiptID(transaction, terminalRepository);
            
            //store the transaction remotely
            transactionRepository.SuspendRetailTransaction(transaction, identifier);

            //save the previous receipt id, its necessary for the next transaction
            if (receiptID != string.Empty)
                CrossSettings.Current.AddOrUpdateValue(PreviousReceiptIDKey, transaction.ReceiptNumber);
        }

        /// <summary>
        /// The parameter named iRepository hides the field, so the remote repository is used here.
        /// Unlike the retail suspend, no receipt number is requested and no setting is written.
        /// </summary>
        public void SuspendHospTransactionRemotely(IRemoteTransactionRepository iRepository, HospTransaction transaction, string identifier)
        {
            //store the transaction remotely
            iRepository.SuspendHospTransaction(transaction, identifier);
        }

        /// <summary>
        /// Sorts the repository's list by Date, newest first, and copies it into a new List.
        /// </summary>
        public List<SuspendedTransaction> GetAllSuspendedTransactions(IRemoteTransactionRepository iRepository, string storeId)
        {
            return iRepository.GetAllSuspendedTransactions(storeId).OrderByDescending(x => x.Date).ToList();
        }

        /// <summary>
        /// Saves remotely, then resolves placeholder items in the returned transaction against
        /// mobileMenu before handing the result back. result.Transaction is dereferenced by the
        /// rebuild, so a null transaction in the result throws there.
        /// </summary>
        public HospTransactionActionResult SaveHospTransaction(IRemoteTransactionRepository iRepository, HospTransaction hospTransaction, List<string> selectedMenuTypes, bool unlockTransaction, MobileMenu mobileMenu)
        {
            var result = iRepository.SaveHospTransaction(hospTransaction, selectedMenuTypes, unlockTransaction);
            BuildHospTransactionUnknownSaleLineItems(result.Transaction,mobileMenu);
            return result;
        }

        public RetailTransaction GetSavedRetailTransactionRemotely(IRemoteTransactionRepository iRepository, string identifier, Terminal terminal)
        {
            //when hitting a RetailTransaction remote get, we need to create a blank retail transaction to populate with the remote get
            RetailTransaction blankRetailTransaction = CreateRetailTransaction(terminal);
            // The repository receives the blank transaction to populate. The caller gets the
            // repository's return value, not the local variable.
            return iRepository.GetSavedRetailTransaction(identifier, blankRetailTransaction);
        }

        public decimal PriceCheck(string storeId, string itemId, string variantId, string uomId, string customerDiscountGroup, string loyaltySchemeCode)
        {
            // Uses the constructor's local repository, not a remote one. The price depends on
            // store, item, variant, unit of measure, discount group and loyalty scheme together.
            return iRepository.GetItemPrice(storeId, itemId, variantId, uomId, customerDiscountGroup, loyaltySchemeCode);
        }

        /// <summary>
        /// A fresh hospitality transaction is always built first, whether or not an existing order
        /// is then loaded into it.
        /// </summary>
        public HospTransactionActionResult GetHospTransactionNewOrRemotely(IRemoteTransactionRepository iRepository, string activeOrder, MobileMenu mobileMenu, Terminal terminal, DiningTable diningTable, HospType hospType)
        {
            //when hitting a transaction remote get, we need to create a Hospitality transaction to populate with the remote or local get
            HospTransaction transaction = CreateHospTransaction(terminal, diningTable, hospType);

            // Only an exactly empty string starts a new order here. A null activeOrder is not
            // equal to string.Empty, so it goes on to the repository lookup.
            if (activeOrder == string.Empty)
            {
                // The new order is returned without a repository call, a menu rebuild or a
                // warning.
                return new HospTransactionActionResult { Transaction = transaction, WarningMessage = null};
            }

            //a remote hospitality order was entered in keyboard, retrieve the order and return it
            var result = iRepository.GetSavedHospTransaction(activeOrder, transaction);
            // Lines loaded from the server can hold UnknownHospItem placeholders, so they are
            // resolved against mobileMenu before the result is returned.
            BuildHospTransactionUnknownSaleLineItems(result.Transaction, mobileMenu);
            return result;
        }

        public HospTransactionActionResult SplitPayHospTransaction(IRemoteTransactionRepository iRepository, MobileMenu mobileMenu, HospTransaction hospTransaction, string orderId, int seatToPayId)
        {
            // The seat id is sent in its string form; for example, seat 3 is sent as "3".
            var result = iRepository.SplitPayHospTransaction(hospTransaction, orderId, seatToPayId.ToString());
            BuildHospTransactionUnknownSaleLineItems(result.Transaction, mobileMenu);
            return result;
        }

        private void BuildHospTransactionUnknownSaleLineItems(HospTransaction hospTransaction, MobileMenu mobileMenu)
        {            
            // ToList takes a snapshot of the matching lines. Without it, the loop would run a live
            // query over SaleLines while each line's Item is replaced and the transaction is
            // recalculated.
            foreach (var saleLine in hospTransaction.SaleLines.Where(x => x.Item is UnknownHospItem).ToList())
            {
                // Each element is cast to SaleLine, so an element of any other type would throw
                // InvalidCastException here.
                BuildHospTransactionUnknownSaleLineItem(hospTransaction, (SaleLine)saleLine, mobileMenu);
            }
        }

        private void BuildHospTransactionUnknownSaleLineItem(HospTransaction hospTransaction, SaleLine saleLine, MobileMenu mobileMenu)
        {
            // Guard so that a line whose item is already a real item is left alone when this is
            // called on it.
            if (!(saleLine.Item is UnknownHospItem))
            {
                return;
            }

            //look for an item corresponding to the UnknownHospItem in the MobileMenu object
            HospItem clonedHospItem = FindAndCloneUnknownHospItemAndModifiersFromMenus(saleLine.Item as UnknownHospItem, mobileMenu);
            // Fallback when the menu has no match: the placeholder stays on the line and its
            // modifier DTOs become unknown modifiers. The price currency and menu type are still
            // set, but no recalculation is done.
            if (clonedHospItem == null)
            {
                //item was not found in the MobileMenu object
                (saleLine.Item as UnknownHospItem).ConvertDTOsToUnknownModifiers();
                // Money is rebuilt from the same Value with the store's currency, so only the
                // currency changes. For example, a Value of 4.50 stays 4.50.
                saleLine.Item.Price = new Money(saleLine.Item.Price.Value, hospTransaction.Terminal.Store.Currency); //it's nescessary to convert prices to local currencies on hosp Items after being rebuilt.
                BuildSaleLineItemMenuType(saleLine);
                return;
            }
            // The clone replaces the placeholder before the price and menu-type steps, so both
            // steps act on the clone and not on the discarded UnknownHospItem.
            saleLine.Item = clonedHospItem;
            saleLine.Item.Price = new Money(saleLine.Item.Price.Value, hospTransaction.Terminal.Store.Currency); //it's nescessary to convert prices to local currencies on hosp Items after being rebuilt.
            
            // BuildSaleLineItemMenuType reads saleLine.Item, so it must run after the assignment
            // above. The recalculation that follows happens only on this found path.
            BuildSaleLineItemMenuType(saleLine);

            //since the modifiers come to this method with very basic information, its necessary to recalculate the prices
            hospTransaction.CalculateAfterTransactionItemBuiltFromUnknownItem(clonedHospItem);
        }

        private void BuildSaleLineItemMenuType(SaleLine saleLine)
        {
            // A null, empty or "0" menu type id leaves the item untouched. Any other id, for
            // example "2", sets a new RestaurantMenuType with that id and with CodeOnPos taken
            // from MenuTypeCodeRO.
            if (!string.IsNullOrEmpty(saleLine.MenuTypeIdRO) && saleLine.MenuTypeIdRO != "0")
            {
                var saleLineMenuTypedItem = saleLine.Item as HospItem;
                // Items that are not HospItem give null from the as cast and are skipped without
                // error.
                if (saleLineMenuTypedItem != null)
                {
                    saleLineMenuTypedItem.MenuType = new RestaurantMenuType(saleLine.MenuTypeIdRO) { CodeOnPos = saleLine.MenuTypeCodeRO};
                }
            }
        }

        private HospItem FindAndCloneUnknownHospItemAndModifiersFromMenus(UnknownHospItem unknownHospItem, MobileMenu mobileMenu)
        {
            HospItem clonedHospItem = null;
            // Menus are searched in order, and the first one that holds the id wins; later menus
            // are not consulted. With no menus or no match, the method returns null.
            foreach (Menu menu in mobileMenu.Menus)
            {
                HospItem hospItem = menu.GetHospItem(unknownHospItem.Id);
                if (hospItem != null)
                {
                    clonedHospItem = hospItem.Clone();
                    // The unit of measure comes from the placeholder rather than from the menu's
                    // item, so the line keeps the unit it was sold in.
                    clonedHospItem.UnitOfMeasure = unknownHospItem.UnitOfMeasure;  //we need to clone the UOM as well
                    break;
                }
            }

            if (clonedHospItem == null)
            {
                //item was not found in the MobileMenu object
                return null;
            }

            // Each modifier DTO and each text-modifier DTO from the placeholder is synced onto the
            // clone, in list order.
            unknownHospItem.ModifierDTOs.ForEach(x => clonedHospItem.SyncWithModifierDTO(x));
            unknownHospItem.TextModifierDTOs.ForEach(x => clonedHospItem.SyncWithTextModifierDTO(x));

            // Deal lines are synced only when the found item is a Deal. For any other item,
            // DealLineDTOs on the placeholder are ignored.
            if (clonedHospItem is Deal)
            {
                unknownHospItem.DealLineDTOs.ForEach(x => (clonedHospItem as Deal).SyncWithDealLineDTO(x));
            }

            return clonedHospItem;
        }

        public RetailTransactionActionResult CalculateRetailTransactionRemotely(IRemoteTransactionRepository iRepository, RetailTransaction transaction)
        {
            // Passes straight through. Unlike the hospitality variant, there is no placeholder
            // rebuild on the result.
            return iRepository.RetailTransactionCalc(transaction);
        }

        public HospTransactionActionResult CalculateHospTransactionRemotely(IRemoteTransactionRepository repository, HospTransaction transaction, MobileMenu mobileMenu)
        {
            var result = repository.HospTransactionCalc(transaction);
            // This is the same rebuild done after save, load, split pay and post, so each
            // HospTransactionActionResult from the remote repository leaves this class with menu
            // items resolved.
            BuildHospTransactionUnknownSaleLineItems(result.Transaction, mobileMenu);
            return result;
        }

        public OffLineRetailTransactionActionResult PostOffLineRetailTransactionRemotely(IRemoteTransactionRepository repository, RetailTransaction retailTransaction)
        {
            // Posts without requesting a receipt number or touching the stored previous receipt
            // id, unlike PostPreCalcRetailTransactionRemotely.
            return repository.PostOffLineRetailTransaction(retailTransaction);
        }

        /// <summary>
        /// Same sequence as the suspend: receipt number, repository post, then the settings update.
        /// The update is skipped when the transaction already had a receipt number.
        /// </summary>
        public OffLineRetailTransactionActionResult PostPreCalcRetailTransactionRemotely(IRemoteTransactionRepository transactionRepository, IRemoteTerminalRepository terminalRepository, RetailTransaction retailTransaction)
        {
            //get ReceiptID and set it to the transaction
            string receiptID = GenerateReceiptID(retailTransaction, terminalRepository);

            //call the post
            var result = transactionRepository.PostOffLineRetailTransaction(retailTransaction);
            
            //save the previous receipt id, its necessary for the next transaction
            if (receiptID != string.Empty)
                CrossSettings.Current.AddOrUpdateValue(PreviousReceiptIDKey, retailTransaction.ReceiptNumber);
            return result;
        }

        /// <summary>
        /// Returns generated ReceiptID or empty string if ReceiptID was already generated or there is a problem with connection.
        /// </summary>
        private string GenerateReceiptID(RetailTransaction transaction, IRemoteTerminalRepository terminalRepository)
        {
            // A transaction that already has a receipt number keeps it, and the method returns
            // empty. This keeps callers from rewriting the stored previous id with an old number.
            if (!String.IsNullOrEmpty(transaction.ReceiptNumber))
                return string.Empty;

            string receiptID = string.Empty;
            TerminalService terminalService = new TerminalService();
            // The previous id defaults to an empty string when nothing has been stored under the
            // key yet.
            var prevId = CrossSettings.Current.GetValueOrDefault(PreviousReceiptIDKey, string.Empty);

            //When called at the start of transaction - it will be NotImplemented and is no problem - receipt id will be generated at the end
            //When called when ending the transaction - it can fail only at timeouts/connection failures
            try
            {
                // An empty answer leaves ReceiptNumber unset and is returned as is, and callers
                // read that as nothing new to store.
                receiptID = terminalService.GetNextReceiptID(terminalRepository, prevId, transaction.Terminal.Id);

                if (receiptID != string.Empty)
                    transaction.ReceiptNumber = receiptID;
            }
            catch (NotImplementedException) { }
            // Only NotImplementedException is swallowed. Any other exception leaves this method,
            // and so aborts the calling post or suspend before its repository call.
            return receiptID;
        }

        /// <summary>
        /// Both the receipt number and EndDateTime are set on the wrapped RetailTransaction before
        /// it is written to the local offline store.
        /// </summary>
        public void PostRetailTransactionLocally(ILocalTransactionRepository repository, IRemoteTerminalRepository terminalRepository, OffLineTransaction transaction)
        {
            //get ReceiptID and set it to the transaction
            string receiptID = GenerateReceiptID(transaction.RetailTransaction, terminalRepository);

            transaction.RetailTransaction.EndDateTime = DateTime.Now; //This is EndDate. In Hosp it has been reset when Suspended, so it has to be set just before calling PostOffline

            //call the post
            repository.PostOffLineTransaction(transaction);

            //save the previous receipt id, its necessary for the next transaction
            if (receiptID != string.Empty)
                CrossSettings.Current.AddOrUpdateValue(PreviousReceiptIDKey, transaction.RetailTransaction.ReceiptNumber);
        }

        /// <summary>
        /// Same sequence as the other retail posts. A repository exception skips both the settings
        /// update and the return, so the stored previous id stays unchanged.
        /// </summary>
        public RetailTransactionActionResult PostRetailTransactionRemotely(IRemoteTransactionRepository repository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction)
        {
            //get ReceiptID and set it to the transaction
            string receiptID = GenerateReceiptID(transaction, terminalRepository);

            //call the post
            var result = repository.PostRetailTransaction(transaction);

            //save the previous receipt id, its necessary for the next transaction
            if (receiptID != string.Empty)
                CrossSettings.Current.AddOrUpdateValue(PreviousReceiptIDKey, transaction.ReceiptNumber);

            return result;
        }

        /// <summary>
        /// No receipt number is requested for hospitality posts; only placeholders in the returned
        /// transaction are rebuilt.
        /// </summary>
        public HospTransactionActionResult PostHospTransactionRemotely(IRemoteTransactionRepository iRepository, HospTransaction transaction, MobileMenu mobileMenu)
        {
            var result = iRepository.PostHospTransaction(transaction);
            BuildHospTransactionUnknownSaleLineItems(result.Transaction, mobileMenu);
            return result;
        }

        public string PrintReceipt(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            return remoteRepository.PrintReceipt(storeId, terminalId, transactionNumber, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy);
        }

        public List<string> PrintBuffer(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber)
        {
            return remoteRepository.PrintBuffer(storeId, terminalId, transactionNumber);
        }

        public string PrintLatestTransactionReceipt(IRemoteTransactionRepository remoteRepo)
        {
            // The first entry of the local transaction history is taken as the latest. An empty
            // history throws a plain Exception before any remote request is sent.
            var transaction = iRepository.GetTransactionHistory().FirstOrDefault();

            if (transaction == null)
            {
                throw new Exception("No latest transaction information");
            }
            // Both customer and merchant payment receipt copies are requested.
            return remoteRepo.PrintReceipt(transaction.StoreId, transaction.TerminalId, transaction.TransactionNumber, true, true);
        }

        public bool EmailReceipt(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, string email)
        {
            // Store and terminal ids are read from the transaction's Terminal, so both Terminal
            // and its Store must be set.
            return iRepository.EmailReceipt(retailTransaction.Terminal.Store.Id, retailTransaction.Terminal.Id, retailTransaction.TransactionNumber, email);
        }

        public string PrintTenderReceipt(IRemoteTransactionRepository remoteRepository, TenderLine tenderLine, bool printAsCopy, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            return remoteRepository.PrintTenderReceipt(tenderLine, printAsCopy, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy);
        }

        public string PrintLatestTenderReceipt(IRemoteTransactionRepository remoteRepository)
        {
            // Here the last entry of the tender history is taken as the latest, while
            // PrintLatestTransactionReceipt takes the first entry of its list.
            var latestTender = iRepository.GetTenderHistory().LastOrDefault();
            if (latestTender == null)
            {
                throw new Exception("No latest tender line information");
            }
            // All three flags are true: the receipt is printed as a copy, with both customer and
            // merchant copies.
            return remoteRepository.PrintTenderReceipt(latestTender.TenderLine, true, true, true);
        }

        public void PrintSettlement(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo)
        {
            remoteRepository.PrintSettlement(storeId, terminalId, staffId, receiptInfo);
        }

        public bool SendSlip(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, List<SlipPayment> slipPayments)
        {
            // Both ReceiptNumber and TransactionNumber are sent. ReceiptNumber is still empty if
            // no number has been assigned to the transaction yet.
            return iRepository.SendSlip(retailTransaction.Terminal.Store.Id, retailTransaction.Terminal.Id, retailTransaction.ReceiptNumber, retailTransaction.TransactionNumber, slipPayments);
        }

        public List<TransactionForStaticDisplay> TransactionSearch(IRemoteTransactionRepository iRepository, string cardId, string accountId, string search)
        {
            return iRepository.TransactionSearch(cardId, accountId, search);
        }

        public RetailTransaction LoadUnconcludedRetailTransaction(ILocalTransactionRepository iRepository, RetailTransaction transaction)
        {
            // Uses the repository parameter, not the field, and returns whatever the repository
            // gives back.
            transaction = iRepository.LoadUnconcludedRetailTransaction(transaction);
            return transaction;
        }

        public void SaveLocalRetailTransaction(RetailTransaction transaction)
        {
            // This method and the local history methods below use the field set in the
            // constructor, not a per-call repository.
            iRepository.Save(transaction);
        }

        public void DeleteLocalRetailTransaction(RetailTransaction transaction)
        {
            iRepository.Delete(transaction);
        }

        public void SaveTransactionToHistory(RetailTransaction transaction)
        {
            //this call stores the given retail transaction to a simple local list used for journals and reprint of latest transaction
            iRepository.SaveToTransactionHistory(transaction);
        }

        public void DeleteTransactionHistory()
        {
            iRepository.DeleteTransactionHistory();
        }

        public List<TransactionHistoryDTO> GetTransactionHistory()
        {
            return iRepository.GetTransactionHistory();
        }

        public void SaveTenderLineToTenderHistory(string retailTransactionId, TenderLine tenderLine)
        {
            // The tender line is recorded against the transaction id, and GetTenderHistory and
            // PrintLatestTenderReceipt read this list back.
            iRepository.SaveTenderLineToTenderHistory(retailTransactionId, tenderLine);
        }

        public void RemoveTenderLineFromTenderHistory(string retailTransactionId, TenderLine tenderLine)
        {
            iRepository.RemoveTenderLineFromTenderHistory(retailTransactionId, tenderLine);
        }

        public void DeleteTenderHistory()
        {
            iRepository.DeleteTenderHistory();
        }

        public List<TenderHistoryDTO> GetTenderHistory()
        {
            return iRepository.GetTenderHistory();
        }

        public List<TransactionJournalEntry> GetLatestTransactions(IRemoteTransactionRepository remoteRepo, string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "")
        {
            return remoteRepo.GetLatestTransactions(storeId, terminalId, numberOfTransactionsToGet, getMobileTransactions, getStationaryTransactions, specificReceiptNumberToGet);
        }

        public JournalTransaction GetJournalTransaction(IRemoteTransactionRepository remoteRepo, string storeId, string terminalId, string transactionNumber)
        {
            return remoteRepo.GetJournalTransaction(storeId, terminalId, transactionNumber);
        }

        public TenderLine GetStandAloneTenderLine(TenderType tenderType, Money amount, string authCode, string cardNumber, string cardType, string eftMessage, string eftTransactionId, string terminalId, string staffId, DateTime dateTime, CardPayment.VerificationMethod eftVerificationMethod, AuthorizationStatus authorizationStatus, PaymentTransactionType transactionType, Dictionary<string, string> eftReceiptInfo)
        {
            TenderLine tenderLine;
            // Only the Cards and Cash functions are handled, and any other function throws a plain
            // Exception.
            if (tenderType.Function == TenderTypeFunction.Cards)
            {
                var cardPayment = new CardPayment()
                {
                    Amount = amount,
                    TenderType = tenderType,
                    AuthenticationCode = authCode,
                    CardNumber = cardNumber,
                    CardType = cardType,
                    EFTMessage = eftMessage,
                    EFTTransactionId = eftTransactionId,
                    TerminalId = terminalId,
                    StaffId = staffId,
                    DateTime = dateTime,
                    EFTVerificationMethod = eftVerificationMethod,
                    AuthorizationStatus = authorizationStatus,
                    TransactionType = transactionType,
                    ReceiptInfo = eftReceiptInfo
                };
                // The line number is always 1 for a stand-alone tender line.
                tenderLine = new TenderLine(1, cardPayment);
            }
            else if (tenderType.Function == TenderTypeFunction.Cash)
            {
                // For cash, only amount, tender type, terminal, staff and time are copied. The
                // card number, EFT details, verification method, authorization status, transaction
                // type and receipt info are not used.
                Payment cashPayment = new CashPayment()
                {
                    Amount = amount,
                    TenderType = tenderType,
                    TerminalId = terminalId,
                    StaffId = staffId,
                    DateTime = dateTime
                };
                tenderLine = new TenderLine(1, cashPayment);
            }
            else
            {
                throw new Exception("Unknown tendertype function");
            }
            return tenderLine;
        }

        /// <summary>
        /// see GetTransactionByReceiptNumber
        /// </summary>
        public async Task<TransactionForStaticDisplay> GetTransactionByReceiptNumberAsync(IRemoteTransactionRepository remoteRepository, string receiptNumber)
        {
            // Runs the synchronous call on a thread-pool thread, and exceptions surface when the
            // returned task is awaited. The other Task.Run wrappers below follow the same pattern.
            var result = await Task.Run(() => GetTransactionByReceiptNumber(remoteRepository, receiptNumber));
            return result;
        }

        /// <summary>
        /// see CalculateRefundTransaction
        /// </summary>
        public async Task<RetailTransaction> CalculateRefundTransactionAsync(IRemoteTransactionRepository remoteRepository, RetailTransaction retailTransaction)
        {
            var result = await Task.Run(() => CalculateRefundTransaction(remoteRepository, retailTransaction));
            return result;
        }

        /// <summary>
        /// see SuspendRetailTransactionRemotely
        /// </summary>
        public void SuspendRetailTransactionRemotelyAsync(IRemoteTransactionRepository transactionRepository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction, string identifier, TaskPool taskPool, Action onSuccess, Action<Exception> onError)
        {
            // Wrapped as Func<Object> returning true only to fit RunInSeparateThread; the value is
            // never read, since onSuccess takes no argument.
            Func<Object> taskFunc = delegate
            {
                SuspendRetailTransactionRemotely(transactionRepository, terminalRepository, transaction, identifier);
                return true;
            };

            // The continuation is scheduled on the synchronization context that is current when
            // this method is called, so onSuccess and onError run there.
            // TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException if
            // the calling thread has none.
            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    // Task.Exception is an AggregateException, so onError receives that wrapper
                    // rather than the inner exception. An exception thrown by onSuccess itself is
                    // also caught and passed to onError.
                    if (x.Exception != null)
                        throw x.Exception;
                    onSuccess.Invoke();
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// see GetAllSuspendedTransactions
        /// </summary>
        public void GetAllSuspendedTransactionsAsync(IRemoteTransactionRepository iRepository, string storeId, TaskPool taskPool, Action<List<SuspendedTransaction>> onSuccess, Action<Exception> onError)
        {
            Func<Object> taskFunc = delegate
            {
                return GetAllSuspendedTransactions(iRepository, storeId);
            };

            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    if (x.Exception != null)
                        throw x.Exception;
                    // The Func returns Object, so the result is cast back to the list type here.
                    onSuccess.Invoke((List<SuspendedTransaction>) x.Result);
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// see GetSavedRetailTransactionRemotely
        /// </summary>
        public void GetSavedRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository, string identifier, Terminal terminal, TaskPool taskPool, Action<RetailTransaction> onSuccess, Action<Exception> onError)
        {
            Func<Object> taskFunc = delegate
            {
                return GetSavedRetailTransactionRemotely(iRepository, identifier, terminal);
            };

            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    if (x.Exception != null)
                        throw x.Exception;
                    onSuccess.Invoke((RetailTransaction) x.Result);
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// see CalculateRetailTransactionRemotely
        /// </summary>
        public void CalculateRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository, RetailTransaction transaction, TaskPool taskPool, Action<RetailTransactionActionResult> onSuccess, Action<Exception> onError)
        {
            // Typed Func, so x.Result needs no cast, unlike the Object-based variants.
            Func<RetailTransactionActionResult> taskFunc = delegate
            {
                return CalculateRetailTransactionRemotely(iRepository, transaction);
            };

            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    if (x.Exception != null)
                        throw x.Exception;
                    onSuccess.Invoke(x.Result);
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// see PostRetailTransactionRemotely
        /// </summary>
        public void PostRetailTransactionRemotelyAsync(IRemoteTransactionRepository repository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction, TaskPool taskPool, Action<RetailTransactionActionResult> onSuccess, Action<Exception> onError)
        {
            Func<RetailTransactionActionResult> taskFunc = delegate
            {
                // Includes the receipt-number and settings steps of PostRetailTransactionRemotely,
                // which now run on the TaskPool thread.
                return PostRetailTransactionRemotely(repository, terminalRepository, transaction);
            };

            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    if (x.Exception != null)
                        throw x.Exception;
                    onSuccess.Invoke(x.Result);
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// see PrintReceipt
        /// </summary>
        public void PrintReceiptAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy, TaskPool taskPool, Action<string> onSuccess, Action<Exception> onError)
        {
            Func<String> taskFunc = delegate
            {
                return PrintReceipt(remoteRepository, storeId, terminalId, transactionNumber, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy);
            };

            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    if (x.Exception != null)
                        throw x.Exception;
                    onSuccess.Invoke(x.Result);
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// see EmailReceipt
        /// </summary>
        public void EmailReceiptAsync(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, string email, TaskPool taskPool, Action<bool> onSuccess, Action<Exception> onError)
        {
            Func<Object> taskFunc = delegate
            {
                return EmailReceipt(iRepository, retailTransaction, email);
            };

            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    if (x.Exception != null)
                        throw x.Exception;
                    // The bool comes back boxed as Object and is unboxed here.
                    onSuccess.Invoke((bool) x.Result);
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// see PrintLatestTransactionReceipt
        /// </summary>
        public void PrintLatestTransactionReceiptAsync(IRemoteTransactionRepository remoteRepo, TaskPool taskPool, Action<string> onSuccess, Action<Exception> onError)
        {
            Func<String> taskFunc = delegate
            {
                // An empty local history makes PrintLatestTransactionReceipt throw. That exception
                // reaches onError wrapped in an AggregateException.
                return PrintLatestTransactionReceipt(remoteRepo);
            };

            taskPool.RunInSeparateThread(taskFunc).ContinueWith(x =>
            {
                try
                {
                    if (x.Exception != null)
                        throw x.Exception;
                    onSuccess.Invoke(x.Result);
                }
                catch (Exception ex)
                {
                    onError.Invoke(ex);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// See GetOffLineTransactionCount
        /// </summary>
        public long GetOffLineTransactonCount(ILocalTransactionRepository repository, global::Domain.ILocalServiceContext context = null)
        {
            // Pass-through. The context defaults to null and is handed on unchanged, as in the
            // other offline-store methods below.
            return repository.GetOffLineTransactonCount(context);
        }

        /// <summary>
        /// See GetFirstOffLineTransaction
        /// </summary>
        public OffLineTransaction GetFirstOffLineTransaction(ILocalTransactionRepository repository, bool recursive, global::Domain.ILocalServiceContext context = null)
        {
            return repository.GetFirstOffLineTransaction(recursive, context);
        }

        /// <summary>
        /// See UpdateTransactionEmail
        /// </summary>
        public void UpdateTransactionEmail(ILocalTransactionRepository repository, RetailTransaction transaction, string email, global::Domain.ILocalServiceContext context = null)
        {
            repository.UpdateTransactionEmail(transaction, email, context);
        }

        /// <summary>
        /// See MarkOffLineTransactionEmailAsSent
        /// </summary>
        public void MarkOffLineTransactionEmailAsSent(ILocalTransactionRepository repository, string transactionID, global::Domain.ILocalServiceContext context = null)
        {
            repository.MarkOffLineTransactionEmailAsSent(transactionID, context);
        }

        /// <summary>
        /// See MarkOffLineTransactionAsPosted
        /// </summary>
        public void MarkOffLineTransactionAsPosted(ILocalTransactionRepository repository, string transactionID, string newID, string newTransactionNumber, global::Domain.ILocalServiceContext context = null)
        {
            // The old transaction id is sent together with the new id and the new transaction
            // number.
            repository.MarkOffLineTransactionAsPosted(transactionID, newID, newTransactionNumber, context);
        }

        /// <summary>
        /// See DeleteOffLineTransaction
        /// </summary>
        public void DeleteOffLineTransaction(ILocalTransactionRepository repository, string id, bool recursive, global::Domain.ILocalServiceContext context = null)
        {
            // The recursive flag is passed on unchanged, as in GetFirstOffLineTransaction.
            repository.DeleteOffLineTransaction(id, recursive, context);
        }

        /// <summary>
        /// see SaveHospTransaction
        /// </summary>
        public async Task<HospTransactionActionResult> SaveHospTransactionAsync(IRemoteTransactionRepository iRepository, HospTransaction hospTransaction, List<string> selectedMenuTypes, bool unlockTransaction, MobileMenu mobileMenu)
        {
            // Includes the menu-placeholder rebuild of SaveHospTransaction, which now runs on a
            // thread-pool thread.
            var result = await Task.Run(() => SaveHospTransaction(iRepository, hospTransaction, selectedMenuTypes, unlockTransaction, mobileMenu));
            return result;
        }

        /// <summary>
        /// see PostOffLineRetailTransactionRemotely
        /// </summary>
        public async Task<OffLineRetailTransactionActionResult> PostOffLineRetailTransactionRemotelyAsync(IRemoteTransactionRepository repository, RetailTransaction retailTransaction)
        {
            var result = await Task.Run(() => PostOffLineRetailTransactionRemotely(repository, retailTransaction));
            return result;
        }

        /// <summary>
        /// see PostPreCalcRetailTransactionRemotely
        /// </summary>
        public async Task<OffLineRetailTransactionActionResult> PostPreCalcRetailTransactionRemotelyAsync(IRemoteTransactionRepository repository, IRemoteTerminalRepository terminalRepository, RetailTransaction retailTransaction)
        {
            // GenerateReceiptID and the settings write also run on the thread-pool thread.
            var result = await Task.Run(() => PostPreCalcRetailTransactionRemotely(repository, terminalRepository, retailTransaction));
            return result;
        }

        /// <summary>
        /// see GetSavedRetailTransactionRemotely
        /// </summary>
        public async Task<RetailTransaction> GetSavedRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository, string identifier, Terminal terminal)
        {
            var result = await Task.Run(() => GetSavedRetailTransactionRemotely(iRepository, identifier, terminal));
            return result;
        }

        /// <summary>
        /// see GetAllSuspendedTransactions
        /// </summary>
        public async Task<List<SuspendedTransaction>> GetAllSuspendedTransactionsAsync(IRemoteTransactionRepository iRepository, string storeId)
        {
            var result = await Task.Run(() => GetAllSuspendedTransactions(iRepository, storeId));
            return result;
        }

        /// <summary>
        /// see SuspendRetailTransactionRemotely
        /// </summary>
        public async Task SuspendRetailTransactionRemotelyAsync(IRemoteTransactionRepository transactionRepository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction, string identifier)
        {
            // Task-returning counterpart of the callback overload with the same name. Exceptions
            // surface when the task is awaited, instead of through onError.
            await Task.Run(() => SuspendRetailTransactionRemotely(transactionRepository, terminalRepository, transaction, identifier));
        }

        /// <summary>
        /// see PostHospTransactionRemotely
        /// </summary>
        public async Task<HospTransactionActionResult> PostHospTransactionRemotelyAsync(IRemoteTransactionRepository iRepository, HospTransaction transaction, MobileMenu mobileMenu)
        {
            var result = await Task.Run(() => PostHospTransactionRemotely(iRepository, transaction, mobileMenu));
            return result;
        }

        /// <summary>
        /// see CalculateHospTransactionRemotely
        /// </summary>
        public async Task<HospTransactionActionResult> CalculateHospTransactionRemotelyAsync(IRemoteTransactionRepository repository, HospTransaction transaction, MobileMenu mobileMenu)
        {
            var result = await Task.Run(() => CalculateHospTransactionRemotely(repository, transaction, mobileMenu));
            return result;
        }

        /// <summary>
        /// see PostRetailTransactionRemotely
        /// </summary>
        public async Task<RetailTransactionActionResult> PostRetailTransactionRemotelyAsync(IRemoteTransactionRepository repository, IRemoteTerminalRepository terminalRepository, RetailTransaction transaction)
        {
            var result = await Task.Run(() => PostRetailTransactionRemotely(repository, terminalRepository, transaction));
            return result;
        }

        /// <summary>
        /// see CalculateRetailTransactionRemotely
        /// </summary>
        public async Task<RetailTransactionActionResult> CalculateRetailTransactionRemotelyAsync(IRemoteTransactionRepository iRepository, RetailTransaction transaction)
        {
            var result = await Task.Run(() => CalculateRetailTransactionRemotely(iRepository, transaction));
            return result;
        }

        /// <summary>
        /// see PostRetailTransactionLocally
        /// </summary>
        public async Task PostRetailTransactionLocallyAsync(ILocalTransactionRepository repository, IRemoteTerminalRepository terminalRepository, OffLineTransaction transaction)
        {
            // The EndDateTime stamp is taken when the pool thread runs the post, not when this
            // method is called.
            await Task.Run(() => PostRetailTransactionLocally(repository, terminalRepository, transaction));
        }

        /// <summary>
        /// see EmailReceipt
        /// </summary>
        public async Task<bool> EmailReceiptAsync(IRemoteTransactionRepository iRepository, RetailTransaction retailTransaction, string email)
        {
            var result = await Task.Run(() => EmailReceipt(iRepository, retailTransaction, email));
            return result;
        }

    }
}
