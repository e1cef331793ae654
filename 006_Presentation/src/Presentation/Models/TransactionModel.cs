/*
 * Exposes the sale in progress, held in the shared AppData.Transaction, to the UI: adding items,
 * editing lines and totals, linking customers and loyalty contacts, voiding, suspending,
 * recalculating, posting, printing and emailing receipts. Edits go straight to the transaction
 * object, then send a TransactionUpdated broadcast so listening screens refresh. Storage and
 * server work go through a TransactionService, built over a local TransactionRepository and over
 * remote repositories picked in the constructor. Callback-style methods show a progress dialog or
 * indicator and pass AppData.TaskPool to the service; their callbacks replace or clear
 * AppData.Transaction before dismissing it and calling the caller back. The Task-returning
 * variants do similar work and report success as a bool.
 */
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Exceptions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using Presentation.Activities.SelectVariant;
using Presentation.Dialogs;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V7.App;

namespace Presentation.Models
{
    public class TransactionModel : BaseModel
    {
        private TransactionService transactionService;
        /// <summary>
        /// Picked once, when the model is built, so switching training mode only affects models
        /// constructed afterwards.
        /// </summary>
        private IRemoteTransactionRepository remoteTransactionRepository;
        private IRemoteTerminalRepository remoteTerminalRepository;

        /// <summary>
        /// Builds the service over the unqualified TransactionRepository, which is a different
        /// class from the WS repositories created below.
        /// </summary>
        public TransactionModel(Context context, Utils.IRefreshListener refreshListener = null) : base (context, refreshListener, true)
        {
            transactionService = new TransactionService(new TransactionRepository());
            // A missing training-mode preference counts as false, so the live WS repository is the
            // default.
            if (PreferenceUtils.GetBool(Context, PreferenceUtils.TrainingMode, false))
            {
                remoteTransactionRepository = new Infrastructure.Data.WS.Transactions.TrainingTransactionRepository();
            }
            else
            {
                remoteTransactionRepository = new Infrastructure.Data.WS.Transactions.TransactionRepository();
            }
            remoteTerminalRepository = new Infrastructure.Data.WS.TerminalRepository();
        }

        /// <summary>
        /// If the item has variants, nothing is added here: the variant screen is started with the
        /// item id and quantity instead, and this method returns at once. Items without variants go
        /// to the variant-aware overload with a null variant.
        /// </summary>
        public void AddItemToRetailTransaction(RetailItem item, int qty = 1)
        {
            RetailItemModel itemModel = new RetailItemModel(Context);
            if (itemModel.RetailItemHasVariant(item.Id))
            {
                Intent intent = new Intent();
                intent.SetClass(Context, typeof(SelectVariantActivity));
                intent.PutExtra(BundleUtils.RetailItemId, item.Id);
                intent.PutExtra(BundleUtils.RetailItemQty, qty);
                Context.StartActivity(intent);
                return;
            }

            // The int quantity widens to the decimal parameter, and originalTransactionLineNo
            // keeps its default of 0.
            AddItemToRetailTransaction(item, null, qty);
        }

        /// <summary>
        /// Reloads the item by id so the line uses the stored item data, then puts the selected
        /// variant and unit onto it. An item that comes back as UnknownItem is dropped silently: no
        /// transaction is created and nothing is broadcast.
        /// </summary>
        public void AddItemToRetailTransaction(RetailItem item, Variant variant, decimal qty = 1, int originalTransactionLineNo = 0)
        {
            RetailItemModel itemModel = new RetailItemModel(Context);
            // The unit is read from the caller's item before the reload replaces the reference;
            // otherwise the caller's chosen unit would be lost.
            UnitOfMeasure unitOfMeasure = item.UnitOfMeasure;
            item = itemModel.GetRetailItemById(item.Id);

            if (!(item is UnknownItem))
            {
                // Starts a transaction only if none exists yet, so the first item added opens the
                // sale.
                CreateRetailTransaction();
                item.SelectedVariant = variant;
                // A null unit from the caller falls back to the unit of the reloaded item.
                item.UnitOfMeasure = unitOfMeasure ?? item.UnitOfMeasure;
                transactionService.AddItemToRetailTransaction(AppData.Transaction, item, qty, originalTransactionLineNo);
                SendBroadcast(BroadcastUtils.RetailItemAddedToTransaction);
            }
        }

        /// <summary>
        /// Every line edit below dereferences AppData.Transaction without a null check, so a
        /// transaction must already exist; lines are addressed by their LineNumber.
        /// </summary>
        public void VoidSaleLine(SaleLine line)
        {
            AppData.Transaction.VoidLine(line.LineNumber);
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        public void DecreaseSaleLineQty(SaleLine line)
        {
            AppData.Transaction.DecrementQty(line.LineNumber);
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        public void IncreaseSaleLineQty(SaleLine line)
        {
            AppData.Transaction.IncrementQty(line.LineNumber);
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        /// <summary>
        /// The broadcast sits inside the try after the update, so it is sent only when the discount
        /// was accepted. A rejected percentage gets its own message, and any other error goes to
        /// the general handler.
        /// </summary>
        public void LineDiscountPercentage(SaleLine line, decimal percentage)
        {
            try
            {
                AppData.Transaction.SetLineDiscountPercentage(line.LineNumber, percentage);
                SendBroadcast(BroadcastUtils.TransactionUpdated);
            }
            catch (LineDiscountPercentageTooHighException)
            {
                ShowDialog(Resource.String.exception_line_discount_percentage_too_high);
            }
            catch (Exception exception)
            {
                HandleUIException(exception);
            }
        }

        /// <summary>
        /// Follows the same pattern as the percentage version; an amount above the line's amount is
        /// reported with a dedicated message.
        /// </summary>
        public void LineDiscountAmount(SaleLine line, decimal amount)
        {
            try
            {
                AppData.Transaction.SetLineDiscountAmount(line.LineNumber, amount);
                SendBroadcast(BroadcastUtils.TransactionUpdated);
            }
            catch (LineDiscountHigherThanSaleLineAmountException)
            {
                ShowDialog(Resource.String.exception_line_discount_amount_too_high);
            }
            catch (Exception exception)
            {
                HandleUIException(exception);
            }
        }

        /// <summary>
        /// Unlike the discount methods, this has no exception handling, so anything SetQty throws
        /// reaches the caller and no broadcast is sent.
        /// </summary>
        public void OverrideSaleLineQty(SaleLine line, decimal qty)
        {
            AppData.Transaction.SetQty(line.LineNumber, qty);
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        public void OverrideSaleLinePrice(SaleLine line, decimal price)
        {
            AppData.Transaction.PriceOverride(line.LineNumber, price);
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        /// <summary>
        /// Flips the flag, so calling this twice brings back the original state.
        /// </summary>
        public void ReturnNextSaleLine()
        {
            AppData.Transaction.ReturnNextSaleLine = !AppData.Transaction.ReturnNextSaleLine;
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        /// <summary>
        /// Builds a new transaction for the current terminal but does not store it; callers decide
        /// whether it becomes AppData.Transaction.
        /// </summary>
        private RetailTransaction CreateLocalRetailTransaction()
        {
            return transactionService.CreateRetailTransaction(AppData.TerminalGetCurrent(Context));
        }

        /// <summary>
        /// Does nothing when a transaction already exists, so it is safe to call before each item
        /// add.
        /// </summary>
        public void CreateRetailTransaction()
        {
            if (AppData.Transaction == null)
            {
                AppData.Transaction = CreateLocalRetailTransaction();
            }
        }

        /// <summary>
        /// Sets the refund source fields on the current transaction, which may be an existing one
        /// rather than a new one, and overwrites any earlier values.
        /// </summary>
        public void CreateRetailTransaction(string refundedReceiptNo, string refundedFromStoreNo, string refundedFromTerminalNo, string refundedFromTransNo)
        {
            CreateRetailTransaction();
            AppData.Transaction.RefundedReceiptNo = refundedReceiptNo;
            AppData.Transaction.RefundedFromStoreNo = refundedFromStoreNo;
            AppData.Transaction.RefundedFromTerminalNo = refundedFromTerminalNo;
            AppData.Transaction.RefundedFromTransNo = refundedFromTransNo;
        }

        /// <summary>
        /// Two specific failures, a percentage that is too high and a zero gross amount, each get
        /// their own message. The broadcast is sent only after the discount has been applied.
        /// </summary>
        public void SetTransactionTotalDiscountPercent(decimal percentage)
        {
            try
            {
                AppData.Transaction.SetTotalDiscountPercentage(percentage, true);
                SendBroadcast(BroadcastUtils.TransactionUpdated);
            }
            catch (TotalDiscountPercentageTooHighException)
            {
                ShowDialog(Resource.String.exception_total_discount_perentage_too_high);
            }
            catch (TotalDiscountZeroGrossAmountException)
            {
                ShowDialog(Resource.String.exception_total_discount_zero_gross_amount);
            }
            catch (Exception exception)
            {
                HandleUIException(exception);
            }
        }

        /// <summary>
        /// A discount above the transaction balance gets a dedicated message; other errors go to
        /// the general handler.
        /// </summary>
        public void SetTransactionTotalDiscountAmount(decimal amount)
        {
            try
            {
                AppData.Transaction.SetTotalDiscountAmount(amount, true, false);
                SendBroadcast(BroadcastUtils.TransactionUpdated);
            }
            catch (TotalDiscountHighterThanTransactionBalanceException)
            {
                ShowDialog(Resource.String.exception_total_discount_amount_too_high);
            }
            catch (Exception exception)
            {
                HandleUIException(exception);
            }
        }

        /// <summary>
        /// A failure is only logged through ExceptionService; the caller gets no signal and the
        /// user sees nothing.
        /// </summary>
        public void SaveTenderToHistory(RetailTransaction transaction, TenderLine tenderLine)
        {
            try
            {
                transactionService.SaveTenderLineToTenderHistory(transaction.Id, tenderLine);
            }
            catch (Exception exception)
            {
                ExceptionService exceptionService = new ExceptionService(new ExceptionRepository());
                exceptionService.Log(exception);
            }
        }

        /// <summary>
        /// Assumes AppData.Transaction is set. Unlike the save below there is no null check, so a
        /// null transaction reaches the service and any exception is logged.
        /// </summary>
        public void DeleteLocalRetailTransaction()
        {
            try
            {
                transactionService.DeleteLocalRetailTransaction(AppData.Transaction);
            }
            catch (Exception exception)
            {
                ExceptionService exceptionService = new ExceptionService(new ExceptionRepository());
                exceptionService.Log(exception);
            }
        }

        /// <summary>
        /// A null transaction is skipped quietly, so this can be called when no sale is open.
        /// </summary>
        public void SaveLocalRetailTransaction()
        {
            try
            {
                if (AppData.Transaction != null)
                {
                    transactionService.SaveLocalRetailTransaction(AppData.Transaction);
                }
            }
            catch (Exception exception)
            {
                ExceptionService exceptionService = new ExceptionService(new ExceptionRepository());
                exceptionService.Log(exception);
            }
        }

        /// <summary>
        /// A new transaction for the current terminal is built on every call and passed in with a
        /// new repository. If loading throws, the exception is logged and null is returned.
        /// </summary>
        public RetailTransaction LoadUnconcludedTransaction()
        {
            try
            {
                return transactionService.LoadUnconcludedRetailTransaction(new TransactionRepository(), CreateLocalRetailTransaction());
            }
            catch (Exception exception)
            {
                ExceptionService exceptionService = new ExceptionService(new ExceptionRepository());
                exceptionService.Log(exception);
            }
            return null;
        }

        public void AddLoyaltyContactToTransaction(LoyaltyContact contact)
        {
            AppData.Transaction.AddLoyaltyContact(contact, true);
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        public void RemoveLoyaltyContactFromTransaction()
        {
            AppData.Transaction.RemoveLoyaltyContact();
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        public void AddCustomerToTransaction(Customer customer)
        {
            AppData.Transaction.AddCustomer(customer, true);
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        public void RemoveCustomerFromTransaction()
        {
            AppData.Transaction.ClearCustomer();
            SendBroadcast(BroadcastUtils.TransactionUpdated);
        }

        /// <summary>
        /// Cancel does nothing. Only OK goes on to VoidTransaction, with the same onSuccess.
        /// </summary>
        public void VoidTransactionWithConfirmation(Action onSuccess)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Context);
            builder.SetMessage(Resource.String.void_transaction_message);
            builder.SetNegativeButton(Resource.String.cancel, delegate {});
            builder.SetPositiveButton(Resource.String.ok, delegate
            {
                VoidTransaction(onSuccess);
            });
            builder.Show();
        }

        /// <summary>
        /// A transaction with no sale lines is deleted locally, cleared and reported through
        /// onSuccess right away, with no dialog and no server call. Otherwise it is marked void and
        /// posted. Both the posting success path and the posting failure path end by clearing
        /// AppData.Transaction and calling onSuccess, so the caller cannot tell a voided post from
        /// a local-only void.
        /// </summary>
        public void VoidTransaction(Action onSuccess)
        {
            PosProgressDialog dialog = new PosProgressDialog(Context);
            dialog.SetMessage(Context.Resources.GetString(Resource.String.void_transaction_dialog));
            try
            {
                if (AppData.Transaction.NumberOfSaleLines == 0)
                {
                    transactionService.DeleteLocalRetailTransaction(AppData.Transaction);
                    AppData.Transaction = null;
                    onSuccess();
                    return;
                }
                // The dialog is shown only after VoidTransaction returns, so if that call throws
                // there is no dialog left open.
                AppData.Transaction.VoidTransaction();
                dialog.Show();

                // The dialog flag is left at false here, so this method's dialog is the only one
                // shown. On success PostRetailTransactionRemotely first stores the server result
                // in AppData.Transaction, and this callback then clears it.
                PostRetailTransactionRemotely(() =>
                {
                    AppData.Transaction = null;
                    dialog.Dismiss();
                    onSuccess();
                },
                (Exception ex) =>
                {
                    transactionService.DeleteLocalRetailTransaction(AppData.Transaction);
                    AppData.Transaction = null;
                    ExceptionService exceptionService = new ExceptionService(new ExceptionRepository());
                    exceptionService.Log(ex, Context.Resources.GetString(Resource.String.transaction_voided_locally));
                    dialog.Dismiss();
                    onSuccess();
                });
            }
            catch (VoidingDueToTenderlinesExceptions)
            {
                ShowDialog(Resource.String.exception_void_due_to_tenderlines);
            }
            catch (Exception exception)
            {
                HandleUIException(exception);
            }
        }

        /// <summary>
        /// The indicator is turned off in both callbacks before the result or error is passed on.
        /// onError is handed to HandleUIException rather than called directly.
        /// </summary>
        public void GetAllSuspendedTransactions(string storeId, Action<List<SuspendedTransaction>> onSuccess, Action onError)
        {
            ShowIndicator(true);
            transactionService.GetAllSuspendedTransactionsAsync(remoteTransactionRepository, storeId, AppData.TaskPool,
                (List<SuspendedTransaction> transactions) =>
                {
                    ShowIndicator(false);
                    onSuccess(transactions);
                },
                (Exception exception) =>
                {
                    ShowIndicator(false);
                    HandleUIException(exception, true, null, onError);
                }
            );
        }

        /// <summary>
        /// Validation runs before the prompt, so no identifier is requested for a transaction that
        /// cannot be suspended. An empty identifier shows a message and suspends nothing.
        /// </summary>
        public void SuspendTransactionRemotelyWithDialog(FragmentManager fragmentManager, Action onSuccess, string progressMessage = "")
        {
            if (ValidateTransactionCanBeSuspended())
            {
                EditTextDialog dialog = new EditTextDialog(Context, title: "", message: Context.Resources.GetString(Resource.String.suspend_dialog),
                    onOk: (string identifier) =>
                    {
                        if (string.IsNullOrEmpty(identifier))
                        {
                            ShowDialog(Resource.String.suspend_invalid_message);
                            return;
                        }

                        // Validation is skipped here because it already passed before the dialog
                        // opened.
                        SuspendTransactionRemotely(identifier, onSuccess, progressMessage, validateTransactionCanBeSuspended: false);
                    },
                    onCancel: () =>
                    {
                    });
                dialog.Show();
            }
        }

        /// <summary>
        /// When the caller leaves validation on, a failed check shows its message and returns
        /// before any dialog or server call.
        /// </summary>
        public void SuspendTransactionRemotely(string identifier, Action onSuccess, string progressMessage = "", bool validateTransactionCanBeSuspended = true)
        {
            if (validateTransactionCanBeSuspended == false || ValidateTransactionCanBeSuspended())
            {
                // An empty or null message falls back to the standard suspending text.
                if (string.IsNullOrEmpty(progressMessage))
                {
                    progressMessage = Context.Resources.GetString(Resource.String.suspending_trans);
                }

                PosProgressDialog progressDialog = new PosProgressDialog(Context);
                progressDialog.SetMessage(progressMessage);
                progressDialog.Show();

                transactionService.SuspendRetailTransactionRemotelyAsync(remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction, identifier, AppData.TaskPool,
                    () =>
                    {
                        // After the server holds the suspended copy, the local copy is deleted and
                        // the sale is cleared. On failure both stay as they were.
                        transactionService.DeleteLocalRetailTransaction(AppData.Transaction);
                        AppData.Transaction = null;
                        progressDialog.Dismiss();
                        onSuccess();
                    },
                    (Exception exception) =>
                    {
                        progressDialog.Dismiss();
                        HandleUIException(exception);
                    }
                );
            }
        }

        /// <summary>
        /// On success the fetched transaction replaces AppData.Transaction directly; the one it
        /// replaces is neither saved nor deleted here.
        /// </summary>
        public void GetSavedRetailTransactionRemotely(string identifier, Action onSuccess)
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.get_suspended_transaction_message));
            progressDialog.Show();

            transactionService.GetSavedRetailTransactionRemotelyAsync(remoteTransactionRepository, identifier, AppData.TerminalGetCurrent(Context), AppData.TaskPool,
                (RetailTransaction transaction) =>
                {
                    AppData.Transaction = transaction;
                    progressDialog.Dismiss();
                    onSuccess();
                },
                (Exception exception) =>
                {
                    progressDialog.Dismiss();
                    // The inner exception is checked, so a not-found result gets its own message
                    // even when it arrives wrapped.
                    if (GetInnerException(exception) is SuspendedTransactionNotFoundException)
                    {
                        ShowDialog(Resource.String.suspended_transaction_not_found);
                    }
                    else
                    {
                        HandleUIException(exception);
                    }
                }
            );
        }

        /// <summary>
        /// Turns the service's validation exceptions into user messages and a false result. It
        /// returns true only when the service throws nothing.
        /// </summary>
        private bool ValidateTransactionCanBeSuspended()
        {
            try
            {
                transactionService.ValidateTransactionCanBeSuspendedRemotely(AppData.Transaction);
            }
            catch (SuspendNullTransactionException)
            {
                ShowDialog(Resource.String.suspend_null_transaction);
                return false;
            }
            catch (SuspendWithNoSaleLinesException)
            {
                ShowDialog(Resource.String.suspend_with_no_sale_lines);
                return false;
            }
            catch (Exception exception)
            {
                HandleUIException(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only Voided or CanBePosted transactions may be posted. Any other status shows a message
        /// and calls onError with a plain Exception at once, before any dialog or server call.
        /// </summary>
        public void PostRetailTransactionRemotely(Action onSuccess, Action<Exception> onError, bool showDialog = false)
        {
            if (AppData.Transaction.GetStatus() != TransactionStatus.Voided && AppData.Transaction.GetStatus() != TransactionStatus.CanBePosted)
            {
                ShowDialog(Resource.String.transaction_not_voided);
                onError(new Exception());
                return;
            }

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            // The void text is used whether the transaction is being voided or completed.
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.void_transaction));
            if(showDialog)
                progressDialog.Show();

            transactionService.PostRetailTransactionRemotelyAsync(remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction, AppData.TaskPool,
                (RetailTransactionActionResult transaction) =>
                {
                    // Clears the transaction and tender history, keeps only the returned
                    // transaction in history, and deletes the local copy of the current one. The
                    // local copy must be deleted before AppData.Transaction is replaced by the
                    // server result.
                    transactionService.DeleteTransactionHistory();
                    transactionService.DeleteTenderHistory();
                    transactionService.SaveTransactionToHistory(transaction.Transaction);
                    transactionService.DeleteLocalRetailTransaction(AppData.Transaction);
                    AppData.Transaction = transaction.Transaction;
                    if(showDialog)
                        progressDialog.Dismiss();
                    onSuccess();
                },
                (Exception exception) =>
                {
                    if(showDialog)
                        progressDialog.Dismiss();
                    // The error is shown before onError runs, so callers do not need to show it
                    // again.
                    HandleUIException(exception);
                    onError(exception);
                }
            );
        }

        /// <summary>
        /// Does the same as the callback version, without a progress dialog; it returns true only
        /// after the history and local updates are finished. On failure the current transaction
        /// stays in AppData.
        /// </summary>
        public async Task<bool> PostRetailTransactionRemotelyAsync()
        {
            if (AppData.Transaction.GetStatus() != TransactionStatus.Voided && AppData.Transaction.GetStatus() != TransactionStatus.CanBePosted)
            {
                await ShowDialogAsync(Resource.String.transaction_not_voided);
                return false;
            }
            try
            {
                RetailTransactionActionResult result = await transactionService.PostRetailTransactionRemotelyAsync(remoteTransactionRepository, remoteTerminalRepository, AppData.Transaction);
                transactionService.DeleteTransactionHistory();
                transactionService.DeleteTenderHistory();
                transactionService.SaveTransactionToHistory(result.Transaction);
                transactionService.DeleteLocalRetailTransaction(AppData.Transaction);
                AppData.Transaction = result.Transaction;
                return true;
            }
            catch (Exception exception)
            {
                await HandleUIExceptionAsync(exception);
            }
            return false;
        }

        /// <summary>
        /// Like PostRetailTransactionRemotelyAsync, but it marks the local offline record as posted
        /// using the server's ID and transaction number. It does not save to transaction history
        /// and does not replace AppData.Transaction.
        /// </summary>
        public async Task<bool> PostPreCalcRetailTransactionRemotelyAsync()
        {
            if (AppData.Transaction.GetStatus() != TransactionStatus.Voided && AppData.Transaction.GetStatus() != TransactionStatus.CanBePosted)
            {
                await ShowDialogAsync(Resource.String.transaction_not_voided);
                return false;
            }
            try
            {
                OffLineRetailTransactionActionResult result = await transactionService.PostPreCalcRetailTransactionRemotelyAsync(remoteTransactionRepository,
                    remoteTerminalRepository, AppData.Transaction);
                transactionService.MarkOffLineTransactionAsPosted(new TransactionRepository(), AppData.Transaction.Id, result.ID, result.TransactionNumber);
                transactionService.DeleteTransactionHistory();
                transactionService.DeleteTenderHistory();
                transactionService.DeleteLocalRetailTransaction(AppData.Transaction);
                return true;
            }
            catch (Exception exception)
            {
                await HandleUIExceptionAsync(exception);
            }
            return false;
        }

        /// <summary>
        /// On success the server's calculated transaction replaces the current one; on failure the
        /// current one stays and false is returned.
        /// </summary>
        public async Task<bool> CalculateRetailTransactionRemotelyAsync()
        {
            try
            {
                RetailTransactionActionResult result = await transactionService.CalculateRetailTransactionRemotelyAsync(remoteTransactionRepository, AppData.Transaction);
                AppData.Transaction = result.Transaction;
                return true;
            }
            catch (Exception exception)
            {
                await HandleUIExceptionAsync(exception);
            }
            return false;
        }

        /// <summary>
        /// showDialog chooses between a blocking progress dialog and the lighter indicator, and
        /// each callback undoes whichever was used. The error path handles the exception before
        /// dismissing.
        /// </summary>
        public void CalculateRetailTransactionRemotely(bool showDialog = false)
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.calculating_trans));
            if (showDialog)
            {
                progressDialog.Show();
            }
            else
            {
                ShowIndicator(true);
            }
            transactionService.CalculateRetailTransactionRemotelyAsync(remoteTransactionRepository, AppData.Transaction, AppData.TaskPool,
                (RetailTransactionActionResult transaction) =>
                {
                    AppData.Transaction = transaction.Transaction;
                    // The broadcast is sent after the swap so listeners read the recalculated
                    // transaction.
                    SendBroadcast(BroadcastUtils.TransactionUpdated);
                    if (showDialog)
                    {
                        progressDialog.Dismiss();
                    }
                    else
                    {
                        ShowIndicator(false);
                    }
                },
                (Exception exception) =>
                {
                    HandleUIException(exception);
                    if (showDialog)
                    {
                        progressDialog.Dismiss();
                    }
                    else
                    {
                        ShowIndicator(false);
                    }
                }
            );
        }

        /// <summary>
        /// Both payment receipt copies follow the one feature switch together: both are printed or
        /// neither is. Store, terminal and number are taken from the transaction's terminal.
        /// </summary>
        public void PrintTransactionReceipt(RetailTransaction transaction, Action<string> OnSuccess, Action OnError)
        {
            bool printCustomerPaymentReceiptCopy;
            bool printMerchantPaymentReceiptCopy;

            if (MPOSFeatures.PrintPaymentReceiptsWithRetailTransactionReceipt)
            {
                printCustomerPaymentReceiptCopy = true;
                printMerchantPaymentReceiptCopy = true;
            }
            else
            {
                printCustomerPaymentReceiptCopy = false;
                printMerchantPaymentReceiptCopy = false;
            }

            PrintTransactionReceipt(transaction.Terminal.Store.Id,
                transaction.Terminal.Id,
                transaction.TransactionNumber,
                printCustomerPaymentReceiptCopy,
                printMerchantPaymentReceiptCopy,
                OnSuccess,
                OnError);
        }

        /// <summary>
        /// On success the printer name from the service is passed to OnSuccess. Errors are handled
        /// with false as the second argument and then reported through OnError.
        /// </summary>
        public void PrintTransactionReceipt(string storeId, string terminalId, string transactionNumber, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy, Action<string> OnSuccess, Action OnError)
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.printing_trans));
            progressDialog.Show();

            transactionService.PrintReceiptAsync(remoteTransactionRepository, storeId, terminalId, transactionNumber, 
                printCustomerPaymentReceiptCopy, printMerchantPaymentReceiptCopy, AppData.TaskPool,
                (string printerName) =>
                {
                    progressDialog.Dismiss();
                    OnSuccess(printerName);
                },
                (Exception exception) =>
                {
                    progressDialog.Dismiss();
                    HandleUIException(exception, false);
                    OnError();
                }
            );
        }

        /// <summary>
        /// OnSuccess is called whatever bool value the service reports; only an exception leads to
        /// OnError.
        /// </summary>
        public void EmailReceipt(string email, RetailTransaction transaction, Action OnSuccess, Action OnError)
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.email_receipt));
            progressDialog.Show();

            transactionService.EmailReceiptAsync(remoteTransactionRepository, transaction, email, AppData.TaskPool,
                (bool success) =>
                {
                    progressDialog.Dismiss();
                    OnSuccess();
                },
                (Exception exception) =>
                {
                    progressDialog.Dismiss();
                    HandleUIException(exception, false);
                    OnError();
                }
            );
        }

        /// <summary>
        /// Returns null after a failure has been handled, so callers must check for null.
        /// </summary>
        public async Task<TransactionForStaticDisplay> GetTransactionByReceiptNumber(string receiptNumber)
        {
            TransactionForStaticDisplay transaction = null;
            try{
                transaction = (await transactionService.GetTransactionByReceiptNumberAsync(remoteTransactionRepository, receiptNumber));
            }catch (Exception exception){
                HandleUIException(exception);
            }
            return transaction;
        }

        /// <summary>
        /// The indicator is turned off after both outcomes because it sits outside the try; on
        /// failure AppData.Transaction stays unchanged.
        /// </summary>
        public async Task CalculateRefundTransaction(){
            ShowIndicator(true);
            try{
                AppData.Transaction = await transactionService.CalculateRefundTransactionAsync(remoteTransactionRepository, AppData.Transaction);
            }catch (Exception exception){
                HandleUIException(exception);
            }
            ShowIndicator(false);
        }
    }
}
