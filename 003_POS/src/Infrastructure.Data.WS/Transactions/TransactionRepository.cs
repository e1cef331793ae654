/*
 * Wraps a remote POS service client so the app can post, calculate, save, suspend, restore, search
 * and print retail and hospitality transactions. Nearly every public method follows the same path:
 * a TransactionFactory turns the domain object into a request, a new POS client sends it, and the
 * factory maps the response back into a domain object. Results that carry a warning text are
 * wrapped in a WarningMessage. Failures become UI-facing exceptions, with network errors raised as
 * NetworkCommunicationException so callers can tell them apart. The class holds no fields, so
 * calls share no state and can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data.WS.Contacts;
using DordaVia.Contracts.Data;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Customers.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Devices;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Customers;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService;
using SlipPayment = MelriVik.Mobile.POS.Core.Domain.Transactions.SlipPayment;
using SuspendedTransaction = MelriVik.Mobile.POS.Core.Domain.Transactions.SuspendedTransaction;

namespace Infrastructure.Data.WS.Transactions
{
    /// <summary>
    /// The class has no fields, and each method builds its own POS client and TransactionFactory,
    /// so no connection or cached data carries over from one call to the next.
    /// </summary>
    public class TransactionRepository : BaseWSRepository, IRemoteTransactionRepository, ITransactionRepository
    {
        /// <summary>
        /// Needs no setup, because every method creates what it uses when it is called.
        /// </summary>
        public TransactionRepository() { }

        //-----POST-----

        public OffLineRetailTransactionActionResult PostOffLineRetailTransaction(RetailTransaction retailTransaction)
        {
            try
            {
                // Used for posting from offline mode: the call goes to TransactionPostPreCalc
                // instead of TransactionPost, and no transaction is mapped back, only the server's
                // id and number.
                var omniService = new POS();
                var factory = new TransactionFactory();
                // Passes a null response plus two extra flags to the factory, so the request is
                // built from the domain transaction alone, as in the other build calls.
                var trans = factory.BuildTransaction(retailTransaction, null, false, true);
                var transactionPOS = omniService.TransactionPostPreCalc(trans);

                // Only the id, the transaction number and an optional warning are returned, so the
                // caller's transaction object is left exactly as it was sent.
                return new OffLineRetailTransactionActionResult()
                {
                    ID = transactionPOS.Id,
                    TransactionNumber = transactionPOS.TransactionNumber,
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
            }
            catch (Exception ex)
            {
                // Every failure, whatever its type, goes to the base class ProcessException under
                // the PostRetailTransaction code, and the exception it returns is thrown.
                throw ProcessException(ex, UIErrorMsgCode.PostRetailTransaction);
            }
        }

        /// <summary>
        /// Posts the transaction and rebuilds it from the service response. It may also refetch an
        /// unknown loyalty contact or customer so that data the server added during the post shows
        /// up in the result.
        /// </summary>
        public RetailTransactionActionResult PostRetailTransaction(RetailTransaction retailTransaction)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                // The first build gets a null response, which makes it the outgoing request. The
                // second build, inside the result, merges the service response into the caller's
                // retailTransaction.
                var trans = factory.BuildTransaction(retailTransaction,null);
                var transactionPOS = omniService.TransactionPost(trans);

                var result = new RetailTransactionActionResult()
                {
                    Transaction = factory.BuildTransaction(retailTransaction, transactionPOS, false),
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
                // The returned transaction was just built from the server's reply, so it is marked
                // as not dirty and matches the posted state.
                result.Transaction.IsDirty = false;

                try //if customer or loyaltycontact was 'Ukendt' and the customer got email during post, we need to get it
                {
                    // The refresh runs only when the EmailReceipt feature flag is set, so with the
                    // flag off no extra service calls are made after a post.
                    if (MPOSFeatures.EmailReceipt)
                    {
                        if (result.Transaction.LoyaltyContact is UnknownLoyaltyContact)//the result doesn't contain updated loyaltyContact, so we get it again
                        {
                            var contactRep = new ContactRepository();
                            // The lookup uses the contact's Id as the card id. AddLoyaltyContact
                            // then swaps the refreshed contact into the result, passing true as
                            // its second argument.
                            var loyaltyContact = contactRep.GetLoyaltyContactByCardId(result.Transaction.LoyaltyContact.Id);
                            result.Transaction.AddLoyaltyContact(loyaltyContact, true);
                        }
                        else if (result.Transaction.Customer is UnknownCustomer)//the result doesn't contain updated customer, so we get it again
                        {
                            // This branch runs only when the loyalty contact is not unknown, so at
                            // most one of the two lookups happens per post. If the customer is
                            // also unknown in that case, it stays unrefreshed.
                            var repCustomer = new CustomerRepository();
                            var customer = repCustomer.GetCustomerById(result.Transaction.Customer.Id);
                            result.Transaction.AddCustomer(customer, true);
                        }
                    }
                }
                catch {} //do nothing

                // Any exception from the refresh is swallowed by the empty catch above, so a
                // failed lookup still returns the posted result with the unknown contact or
                // customer left in place.
                return result;
            }
            catch (Exception ex)
            {
                throw ProcessException(ex, UIErrorMsgCode.PostRetailTransaction);
            }
        }

        /// <summary>
        /// Same send and map flow as the retail post, but the response goes to
        /// BuildHospTransaction, and no contact or customer refresh follows.
        /// </summary>
        public HospTransactionActionResult PostHospTransaction(HospTransaction hospTransaction)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                var request = factory.BuildTransaction(hospTransaction, null);
                var transactionPOS = omniService.TransactionPost(request);

                // A new HospTransaction built from the input serves as the mapping target, so the
                // caller's hospTransaction is not the object handed to the factory as the target.
                var result = new HospTransactionActionResult()
                {
                    Transaction = new TransactionFactory().BuildHospTransaction(new HospTransaction(hospTransaction), transactionPOS),
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
                result.Transaction.IsDirty = false;

                return result;
            }
            catch (Exception ex)
            {
                // Hospitality post failures are reported under the PostRetailTransaction code too,
                // so the UI shows the same message for both kinds of post.
                throw ProcessException(ex, UIErrorMsgCode.PostRetailTransaction);
            }
        }

        /// <summary>
        /// Asks the service to calculate totals without posting, then maps the calculated response
        /// back onto the caller's retail transaction.
        /// </summary>
        public RetailTransactionActionResult RetailTransactionCalc(RetailTransaction retailTransaction)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                var request = factory.BuildTransaction(retailTransaction,null);
                var transactionPOS = omniService.TransactionCalc(request);
                // The receipt number is cleared on the response before it is mapped, so a
                // calculation never hands a receipt number back to the transaction through this
                // response.
                transactionPOS.ReceiptNumber = string.Empty;

                var transactionCalcResultPOS = new RetailTransactionActionResult()
                {
                    Transaction = factory.BuildTransaction(retailTransaction, transactionPOS, false),
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
                transactionCalcResultPOS.Transaction.IsDirty = false;

                return transactionCalcResultPOS;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                // DeviceFailure and any other status both become a UIException. Only NetworkError
                // differs, becoming a NetworkCommunicationException that callers can catch on its
                // own.
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.CalculateTransaction, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.CalculateTransaction, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.CalculateTransaction, ex);
                        break;
                }

                throw exception;
            }
            catch (Exception ex)
            {
                // Any failure that is not a DordaViaException, such as an error inside the
                // factory, is wrapped in a plain UIException with the same CalculateTransaction
                // code.
                throw new UIException(UIErrorMsgCode.CalculateTransaction, ex);
            }
        }

        /// <summary>
        /// Hospitality counterpart of RetailTransactionCalc. It maps onto a new HospTransaction
        /// built from the input and does not clear the receipt number.
        /// </summary>
        public HospTransactionActionResult HospTransactionCalc(HospTransaction hospTransaction)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                var request = factory.BuildTransaction(hospTransaction, null);
                var transactionPOS = omniService.TransactionCalc(request);

                var transactionCalcResultPOS = new HospTransactionActionResult()
                {
                    Transaction = new TransactionFactory().BuildHospTransaction(new HospTransaction(hospTransaction), transactionPOS),
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
                transactionCalcResultPOS.Transaction.IsDirty = false;

                return transactionCalcResultPOS;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.CalculateTransaction, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.CalculateTransaction, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.CalculateTransaction, ex);
                        break;
                }

                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.CalculateTransaction, ex);
            }
        }

        /// <summary>
        /// Stores a hospitality transaction on the server without posting it. The selected menu
        /// types and the unlock flag travel inside the request built by the factory.
        /// </summary>
        public HospTransactionActionResult SaveHospTransaction(HospTransaction hospTransaction, List<string> selectedMenuTypes, bool unlockTransaction)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                // Uses the three-argument BuildHospTransaction overload, which takes the menu type
                // list and unlock flag, unlike the calc and post methods that use
                // BuildTransaction.
                var request = factory.BuildHospTransaction(hospTransaction, selectedMenuTypes, unlockTransaction);
                // The saved state comes back as the response and is mapped onto a new
                // HospTransaction, so a dirty flag set locally before the save is cleared in the
                // result.
                var transactionPOS = omniService.TransactionSave(request);

                var result = new HospTransactionActionResult()
                {
                    Transaction = new TransactionFactory().BuildHospTransaction(new HospTransaction(hospTransaction), transactionPOS),
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
                result.Transaction.IsDirty = false;

                return result;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.SaveHospTransaction, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.SaveHospTransaction, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.SaveHospTransaction, ex);
                        break;
                }

                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.SaveHospTransaction, ex);
            }
        }

        //-----Suspend transactions-----

        private void SuspendTransaction(RetailTransaction retailTransaction, string identifier)
        {
            // Shared by both public suspend methods. It only sends the request and returns
            // nothing, so the caller's transaction is not updated from the server.
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                var transactionPOS = factory.BuildTransaction(retailTransaction,null);
                // The identifier is sent alongside the transaction, and callers later use it to
                // restore the suspended transaction.
                omniService.TransactionSuspend(transactionPOS, identifier);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.SuspendTransaction, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.SuspendTransaction, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.SuspendTransaction, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.SuspendTransaction, ex);
            }
        }

        /// <summary>
        /// Suspends a retail transaction through the shared private SuspendTransaction.
        /// </summary>
        public void SuspendRetailTransaction(RetailTransaction retailTransaction, string identifier)
        {
            SuspendTransaction(retailTransaction, identifier);
        }

        public void SuspendHospTransaction(HospTransaction hospTransaction, string identifier)
        {
            // This compiles only because HospTransaction converts implicitly to RetailTransaction,
            // so hospitality transactions are suspended through the retail request builder.
            SuspendTransaction(hospTransaction, identifier);
        }

        //-----Print-----

        public string PrintReceipt(string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy) //transactionnumber = receiptnumber
        {
            try
            {
                // Asks the service to print a stored receipt and returns the name of the printer
                // used. The two flags pick which payment receipt copies are printed.
                var omniService = new POS();
                var printerRequestDto = new PrinterRequest();
                printerRequestDto.StoreNo = storeId;
                printerRequestDto.TerminalNo = terminalId;
                printerRequestDto.TransactionNo = transactionNumber;

                // Maps the two flags to one code. For example, customer=true and merchant=true
                // gives PrintBothReceiptCopys, while false and false gives
                // DontPrintPaymentReceiptCopys.
                if (printCustomerPaymentReceiptCopy & printMerchantPaymentReceiptCopy)
                {
                    printerRequestDto.PrintPaymentReceiptCode = PrintPaymentReceiptCode.PrintBothReceiptCopys;
                }
                else if (!printCustomerPaymentReceiptCopy && !printMerchantPaymentReceiptCopy)
                {
                    printerRequestDto.PrintPaymentReceiptCode = PrintPaymentReceiptCode.DontPrintPaymentReceiptCopys;
                }
                else if (printCustomerPaymentReceiptCopy)
                {
                    // Reached with customer=true and merchant=false, because the both-true case
                    // was handled above.
                    printerRequestDto.PrintPaymentReceiptCode = PrintPaymentReceiptCode.PrintCustomerReceiptCopy;
                }
                else if(printMerchantPaymentReceiptCopy)
                {
                    // Reached with customer=false and merchant=true.
                    printerRequestDto.PrintPaymentReceiptCode = PrintPaymentReceiptCode.PrintMerchantReceiptCopy;
                }
                else
                {
                    printerRequestDto.PrintPaymentReceiptCode = PrintPaymentReceiptCode.DontPrintPaymentReceiptCopys;
                }
                
                // Only the printer name is read from the service reply, and any other part of the
                // reply is dropped.
                return omniService.PrintReceipt(printerRequestDto).PrinterName;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.PrintReceipt, ex);
            }
        }

        /// <summary>
        /// Fetches the printable lines for a stored transaction instead of printing them.
        /// TransactionFactory.BuildPrintBuffer turns the raw reply into a list of strings.
        /// </summary>
        public List<string> PrintBuffer(string storeId, string terminalId, string transactionNumber)
        {
            try
            {
                var omniService = new POS();
                var transFactory = new TransactionFactory();
                var printBufferRequest = new PrintBufferRequest();
                printBufferRequest.StoreNo = storeId;
                printBufferRequest.TerminalNo = terminalId;
                printBufferRequest.TransactionNo = transactionNumber;

                var response = omniService.PrintBuffer(printBufferRequest);

                return transFactory.BuildPrintBuffer(response);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.PrintReceipt, ex);
            }
        }

        /// <summary>
        /// Asks the service to email a stored receipt to the given address and returns the
        /// service's boolean reply unchanged.
        /// </summary>
        public bool EmailReceipt(string storeId, string terminalId, string transactionId, string eMail)
        {
            try
            {
                var omniService = new POS();
                var emailRequestDto = new EmailRequest();
                emailRequestDto.StoreNo = storeId;
                emailRequestDto.TerminalNo = terminalId;
                emailRequestDto.TransactionNo = transactionId;
                emailRequestDto.Email = eMail;

                // No check is made here on the address, so an empty or malformed email is left to
                // the service to reject.
                return omniService.EmailReceipt(emailRequestDto);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.EmailReceipt, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.EmailReceipt, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.EmailReceipt, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.EmailReceipt, ex);
            }
        }

        /// <summary>
        /// Prints the receipt for a single tender line. The factory packs the copy flag and both
        /// receipt-copy flags into the request.
        /// </summary>
        public string PrintTenderReceipt(MelriVik.Mobile.POS.Core.Domain.Transactions.TenderLine tenderLine, bool printAsCopy, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                // Unlike PrintReceipt, the choice of receipt copies is made inside the factory
                // rather than in this method.
                var printTenderRequest = factory.GetPrintTenderRequestDTO(tenderLine, printAsCopy, printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy);
                return omniService.PrintTender(printTenderRequest).PrinterName;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.PrintReceipt, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.PrintReceipt, ex);
            }
        }

        //-----Exec-----

        public void PrintSettlement(string storeId, string terminalId, string staffId, Dictionary<string ,string> receiptInfo)
        {
            // Sends a settlement print request for the store, terminal and staff member, with the
            // receiptInfo key/value pairs passed to the factory unchanged.
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                var settlementReq = factory.GetPrintSettlementRequest(storeId, terminalId, staffId, receiptInfo);
                // The service reply is ignored, so a successful return only means no exception was
                // thrown.
                omniService.PrintSettlement(settlementReq);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.PrintSettlement, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.PrintSettlement, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.PrintSettlement, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.PrintSettlement, ex);
            }
        }

        /// <summary>
        /// Copies each domain SlipPayment into the service's contract type and saves the slip. This
        /// method signals failure by returning false rather than throwing.
        /// </summary>
        public bool SendSlip(string storeId, string terminalId, string receiptId, string transactionId, List<SlipPayment> slipPayments)
        {
            try
            {
                var omniService = new POS();
                var slip = new Slip();
                slip.ReceiptId = receiptId;
                slip.StoreId = storeId;
                slip.TerminalId = terminalId;
                slip.TransId = transactionId;
                // A null slipPayments list throws here, which the catch-all below turns into
                // false. An empty list sends a slip with no payments.
                foreach (var payment in slipPayments)
                {
                    var omniPayment = new DordaVia.Contracts.Data.POS.SlipPayment();
                    omniPayment.Image = payment.Image;
                    omniPayment.Amount = payment.Amount;
                    omniPayment.EFTAuthCode = payment.EFTAuthCode;
                    omniPayment.EFTCardName = payment.EFTCardName;
                    omniPayment.EFTCardNumber = payment.EFTCardNumber;
                    omniPayment.EFTMessage = payment.EFTMessage;

                    // Payments are added in list order, so the service gets them in the order the
                    // caller supplied.
                    slip.SlipPayments.Add(omniPayment);
                }
                
                // Returns the service's own success flag when the save call completes.
                return omniService.SlipSave(slip);
            }
            catch
            {
                // Every exception, including a network or mapping error, yields false, so callers
                // cannot tell a failed save from a thrown error.
                return false;
            }
        }

        //-----Suspended-----

        public RetailTransaction GetSavedRetailTransaction(string id, RetailTransaction emptyTransactionToOverwrite)
        {
            try
            {
                // Restores a suspended retail transaction by id, mapping it onto the empty
                // transaction the caller supplies.
                var omniService = new POS();
                var factory = new TransactionFactory();
                var transactionPOS = omniService.TransactionGetSuspended(id);
                // A null reply is treated like a missing record and raised as
                // SuspendedTransactionNotFoundException, just as status 1625 is below.
                if (transactionPOS == null)
                {
                    throw new SuspendedTransactionNotFoundException();
                }
                // The caller's emptyTransactionToOverwrite is the mapping target, so its terminal
                // and store settings carry into the restored transaction.
                return factory.BuildTransaction(emptyTransactionToOverwrite, transactionPOS, false);
            }
            catch (SuspendedTransactionNotFoundException e) //rethrow to get wanted exception
            {
                // This catch must come before the general Exception catch. Without it, the
                // not-found exception thrown above would be wrapped in a UIException and callers
                // could no longer catch it by type.
                throw e;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.GetSuspendedTransaction, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetSuspendedTransaction, ex);
                        break;
                    default:
                        // A status that matches none of the named cases is cast to int to test for
                        // this code. Only that exact value becomes
                        // SuspendedTransactionNotFoundException, and every other status becomes a
                        // UIException.
                        if ((int)ex.StatusCode == 1625) //1625 = transaction not found on DB
                        {
                            exception = new SuspendedTransactionNotFoundException();
                        }
                        else
                        {
                            exception = new UIException(UIErrorMsgCode.GetSuspendedTransaction, ex);
                        }
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetSuspendedTransaction, ex);
            }
        }

        /// <summary>
        /// Restores a saved hospitality transaction. Before mapping it, the method rejects replies
        /// the app cannot represent: income or expense amounts, fractional quantities, or a foreign
        /// currency.
        /// </summary>
        public HospTransactionActionResult GetSavedHospTransaction(string id, HospTransaction emptyTransactionToOverwrite)
        {
            try
            {
                var omniService = new POS();
                // Retail restore calls TransactionGetSuspended, but this method calls
                // TransactionGetSaved, so it reads the stored hospitality state.
                var transactionPOS = omniService.TransactionGetSaved(id);
                if (transactionPOS == null)
                {
                    throw new SuspendedTransactionNotFoundException();
                }
                // Any non-zero income/expense amount, positive or negative, rejects the whole
                // transaction with cause IncomeExpense.
                if (transactionPOS.IncomeExpAmount != 0m)
                {
                    throw new UnsupportedTransactionResponseException(UnsupportedTransactionResponseException.CauseType.IncomeExpense);
                }
                // A quantity counts as fractional when q % 1 is not zero. For example, 1.5 % 1 =
                // 0.5 is rejected with IntRequired, while 2 % 1 = 0 passes. A null line list
                // throws and ends up as a UIException.
                if (transactionPOS.TransactionLines.Where(x => x.Quantity % 1 != 0).Count() > 0)
                {
                    throw new UnsupportedTransactionResponseException(UnsupportedTransactionResponseException.CauseType.IntRequired);
                }
                // An empty or null currency code passes. Otherwise it must equal the id of the
                // currency of the caller's terminal store, or the transaction is rejected with
                // cause Currency.
                if (!string.IsNullOrEmpty(transactionPOS.CurrencyCode) && transactionPOS.CurrencyCode != emptyTransactionToOverwrite.Terminal.Store.Currency.Id)
                {
                    throw new UnsupportedTransactionResponseException(UnsupportedTransactionResponseException.CauseType.Currency);
                }

                // The checks above all run before mapping, so a rejected reply never touches
                // emptyTransactionToOverwrite.
                var result = new HospTransactionActionResult()
                {
                    Transaction = new TransactionFactory().BuildHospTransaction(emptyTransactionToOverwrite, transactionPOS),
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
                result.Transaction.IsDirty = false;

                return result;
            }
            catch (SuspendedTransactionNotFoundException e)
            {
                throw e; //rethrow to get wanted exception
            }
            catch (UnsupportedTransactionResponseException e)
            {
                // Validation failures go to ProcessException with the UnsupportedTransaction code.
                // This catch sits before the general one so they are not reported as a fetch
                // failure.
                throw ProcessException(e, UIErrorMsgCode.UnsupportedTransaction);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.GetSuspendedTransaction, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetSuspendedTransaction, ex);
                        break;
                    default:
                        if ((int)ex.StatusCode == 1625) //1625 = transaction not found on DB
                        {
                            exception = new SuspendedTransactionNotFoundException();
                        }
                        else
                        {
                            exception = new UIException(UIErrorMsgCode.GetSuspendedTransaction, ex);
                        }
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetSuspendedTransaction, ex);
            }
        }

        /// <summary>
        /// Lists the suspended transactions of a store as summary entries, copying each field one
        /// by one from the service record.
        /// </summary>
        public List<SuspendedTransaction> GetAllSuspendedTransactions(string storeId)
        {
            try
            {
                var omniService = new POS();                
                // A null reply makes the loop below throw, and that surfaces as a UIException with
                // code GetTransactions. An empty reply returns an empty list.
                var transactionPOSs = omniService.SuspendedTransactionsByStoreId(storeId);
                var transactions = new List<SuspendedTransaction>();
                foreach (var trans in transactionPOSs)
                {
                    // Only these summary fields are copied. Lines and payments are not loaded here
                    // and are fetched by id through GetSavedRetailTransaction when a transaction
                    // is restored.
                    var entity = new SuspendedTransaction(trans.Id)
                        {
                            Amount = trans.Amount,
                            CurrencyCode = trans.CurrencyCode,
                            CustomerId = trans.CustomerId,
                            Date = trans.Date,
                            DiscountAmount = trans.DiscountAmount,
                            NetAmount = trans.NetAmount,
                            VatAmount = trans.VatAmount,
                            ReceiptNumber = trans.ReceiptNumber,
                            SearchKey = trans.SearchKey,
                            StoreId = trans.StoreId,
                            StoreName = trans.StoreName,
                            Terminal = trans.Terminal,
                            Staff = trans.Staff
                        };
                    transactions.Add(entity);
                }
                return transactions;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.GetTransactions, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetTransactions, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.GetTransactions, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetTransactions, ex);
            }
        }

        //-----Search / Inquiry-----

        public List<TransactionForStaticDisplay> TransactionSearch(string cardId, string accountId, string search)
        {
            try
            {
                // Searches transactions by card id, account id and free text, all passed through
                // unchanged, and turns each hit into a display-only entity.
                var omniService = new POS();
                var factory = new TransactionFactory();
                var result = omniService.TransactionSearch(cardId, accountId, search);

                var retVal = new List<TransactionForStaticDisplay>();
                foreach (var trans in result)
                {
                    // One entity is built per result, in the order the service returns them.
                    retVal.Add(factory.BuildEntity(trans));
                }

                return retVal;
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.GetTransactions, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetTransactions, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.GetTransactions, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetTransactions, ex);
            }
        }

        /// <summary>
        /// Gets a journal of recent transactions. The count, the mobile and stationary filters and
        /// the optional receipt number all go into one request built by the factory.
        /// </summary>
        public List<TransactionJournalEntry> GetLatestTransactions(string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "")
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                // When no specific receipt number is given, the empty-string default is passed on
                // to the factory.
                var request = factory.GetGetLatestTransactionsRequestDTO(storeId, terminalId, numberOfTransactionsToGet, getMobileTransactions, getStationaryTransactions, specificReceiptNumberToGet);
                var result = omniService.TransactionsGetLatest(request);

                // A second TransactionFactory is created for the mapping. The factory holds no
                // state used here, so the result does not depend on which instance does the
                // mapping.
                return new TransactionFactory().BuildTransactionJournalEntryList(result);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.GetLatestTransactions, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetLatestTransactions, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.GetLatestTransactions, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetLatestTransactions, ex);
            }
        }

        /// <summary>
        /// Fetches full journal detail for a single transaction, located by store, terminal and
        /// transaction number.
        /// </summary>
        public JournalTransaction GetJournalTransaction(string storeId, string terminalId, string transactionNumber)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                var request = factory.GetGetTransactionInfoRequestDTO(storeId, terminalId, transactionNumber);
                var result = omniService.TransactionGetInfo(request);

                return new TransactionFactory().BuildJournalTransaction(result);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.DeviceFailure:
                        exception = new UIException(UIErrorMsgCode.GetTransaction, ex);
                        break;
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetTransaction, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.GetTransaction, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetTransaction, ex);
            }
        }

        /// <summary>
        /// Looks a transaction up by receipt number alone and returns it as a display-only entity.
        /// </summary>
        public TransactionForStaticDisplay GetTransactionByReceiptNumber(string receiptNumber)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                // Store and terminal are sent as empty strings, so the lookup relies only on the
                // receipt number.
                var result = omniService.TransactionByReceiptNumber(string.Empty, string.Empty, receiptNumber);

                return factory.BuildEntity(result);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    // There is no DeviceFailure case here, but the default gives the same
                    // UIException, so behaviour matches the other methods.
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetTransaction, ex);
                        break;
                    default:
                        exception = new UIException(UIErrorMsgCode.GetTransaction, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetTransaction, ex);
            }
        }

        /// <summary>
        /// Sends the transaction to the refund endpoint and maps the reply back onto the caller's
        /// retailTransaction. Unlike the calc methods, it does not reset IsDirty.
        /// </summary>
        public RetailTransaction CalculateRefundTransaction(RetailTransaction retailTransaction)
        {
            try
            {
                var omniService = new POS();
                var factory = new TransactionFactory();
                var trans = factory.BuildTransaction(retailTransaction,null);
                var transPOSResult = omniService.TransactionRefund(trans);

                return factory.BuildTransaction(retailTransaction, transPOSResult, false);
            }
            catch (DordaViaException ex)
            {
                Exception exception;
                switch (ex.StatusCode)
                {
                    case StatusCode.NetworkError:
                        exception = new NetworkCommunicationException(UIErrorMsgCode.GetTransaction, ex);
                        break;
                    // Refund failures use the GetTransaction code rather than a refund-specific
                    // one.
                    default:
                        exception = new UIException(UIErrorMsgCode.GetTransaction, ex);
                        break;
                }
                throw exception;
            }
            catch (Exception ex)
            {
                throw new UIException(UIErrorMsgCode.GetTransaction, ex);
            }
        }

        //-----Split payment-----

        public HospTransactionActionResult SplitPayHospTransaction(HospTransaction hospTransaction, string orderId, string seatToPayId)
        {
            try
            {
                // Pays for one seat of an order in a hospitality transaction and maps the
                // remaining transaction back onto a new HospTransaction built from the input.
                var omniService = new POS();
                var factory = new TransactionFactory();
                var request = factory.GetHospTransSplitRequestDTO(hospTransaction, orderId, seatToPayId);
                // Store, terminal and staff numbers are set from the transaction after the factory
                // builds the request, so these values are always the ones sent.
                request.StoreNo = hospTransaction.StoreId;
                request.TerminalNo = hospTransaction.TerminalId;
                request.StaffNo = hospTransaction.StaffId;
                var transactionPOS = omniService.TransactionSplitPay(request);

                var result = new HospTransactionActionResult()
                {
                    Transaction = new TransactionFactory().BuildHospTransaction(new HospTransaction(hospTransaction), transactionPOS),
                    WarningMessage = !string.IsNullOrEmpty(transactionPOS.WarningMessageRO) ? new WarningMessage(transactionPOS.WarningMessageRO) : null
                };
                result.Transaction.IsDirty = false;

                return result;
            }
            catch (DordaViaException ex)
            {
                // Both catches hand the exception to ProcessException with the same code, so a
                // DordaViaException is handled exactly like any other failure here.
                throw ProcessException(ex, UIErrorMsgCode.SplitPayHospTransaction);
            }
            catch (Exception ex)
            {
                throw ProcessException(ex, UIErrorMsgCode.SplitPayHospTransaction);
            }
        }
    }
}
