/*
 * Provides the shared base for the presentation models: it holds the Android context, an optional
 * refresh listener and a flag that can silence error dialogs, and offers toast, dialog, broadcast
 * and progress-indicator helpers. Errors from model operations go through HandleUIException or
 * HandleUIExceptionAsync. These unwrap a Task's AggregateException, log the message and stack
 * trace, and turn the exception into a localized message via GetExceptionErrorMessage and its two
 * code-to-string switches. They then pass the exception to an ExceptionService and optionally show
 * the message. Every string lookup goes through Context.Resources, so the context must still be
 * usable when an error is handled.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Support.V7.App;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Exceptions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService;
using MelriVik.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Utils;
using static Presentation.Utils.Utils;

namespace Presentation.Models
{
    public class BaseModel
    {
        /// <summary>
        /// Used for resource lookups, toasts and dialogs; the synchronous dialog helpers only act
        /// when it is a PosActivity.
        /// </summary>
        protected readonly Context Context;
        /// <summary>
        /// Optional; when null, ShowIndicator does nothing.
        /// </summary>
        protected readonly IRefreshListener RefreshListener;
        /// <summary>
        /// When false, the exception handlers still log, persist and return the message but never
        /// show a dialog, whatever displayAlert says.
        /// </summary>
        private readonly bool showErrors;

        public BaseModel(Context context, IRefreshListener refreshListener = null, bool showErrors = true)
        {
            Context = context;
            RefreshListener = refreshListener;
            this.showErrors = showErrors;
        }

        /// <summary>
        /// Delegates to BroadcastUtils with this model's context, so subclasses only supply the
        /// action name.
        /// </summary>
        protected void SendBroadcast(string action)
        {
            BroadcastUtils.SendBroadcast(Context, action);
        }
        protected void ShowIndicator(bool show)
        {
            if (RefreshListener != null)
            {
                RefreshListener.ShowIndicator(show);
            }
        }
        public void ShowToast(int messageId)
        {
            Toast.MakeText(Context, messageId, ToastLength.Short).Show();
        }
        public void ShowToast(string message)
        {
            Toast.MakeText(Context, message, ToastLength.Short).Show();
        }
        /// <summary>
        /// Building and showing the dialog is posted to the UI thread, so this may be called from
        /// any thread. When Context is not a PosActivity nothing is shown and onPositiveClicked
        /// never runs. The method returns before the dialog appears.
        /// </summary>
        public void ShowDialog(int messageId, Action onPositiveClicked = null)
        {
            var posActivity = Context as PosActivity;
            if (posActivity != null)
            {
                posActivity.RunOnUiThread(() =>
                {
                    var builder = new AlertDialog.Builder(Context);
                    builder.SetMessage(messageId);
                    builder.SetPositiveButton(Resource.String.ok, (sender, args) =>
                    {
                        if (onPositiveClicked != null)
                        {
                            onPositiveClicked();
                        }
                    });
                    builder.Show();
                });
            }
        }
        /// <summary>
        /// Same as the resource-id overload but with literal text; this is the overload
        /// HandleUIException uses.
        /// </summary>
        public void ShowDialog(string message, Action onPositiveClicked = null)
        {
            var posActivity = Context as PosActivity;
            if (posActivity != null)
            {
                posActivity.RunOnUiThread(() =>
                {
                    var builder = new AlertDialog.Builder(Context);
                    builder.SetMessage(message);
                    builder.SetPositiveButton(Resource.String.ok, (sender, args) =>
                    {
                        if (onPositiveClicked != null)
                        {
                            onPositiveClicked();
                        }
                    });
                    builder.Show();
                });
            }
        }
        /// <summary>
        /// Completes when the task returned by AsyncDialog.Show completes. Unlike ShowDialog it
        /// neither checks the context type nor posts to the UI thread.
        /// </summary>
        public async Task ShowDialogAsync(int messageId)
        {
            var builder = new AsyncDialog(Context);
            builder.SetMessage(messageId);
            builder.SetPositiveButton(Resource.String.ok);
            await builder.Show();
        }
        public async Task ShowDialogAsync(string message)
        {
            var builder = new AsyncDialog(Context);
            builder.SetMessage(message);
            builder.SetPositiveButton(Resource.String.ok);
            await builder.Show();
        }
        /// <summary>
        /// Only one level is removed: for an AggregateException the first inner exception is
        /// returned, and any other exception comes back unchanged.
        /// </summary>
        protected Exception GetInnerException(Exception exception)
        {
            if (exception is AggregateException)
            {
                return exception.InnerException;
            }
            return exception;
        }
        /// <summary>
        /// A non-null userMessage replaces the mapped text both in the dialog and in the entry
        /// passed to ExceptionService. The chosen message is returned even when no dialog is shown,
        /// so a caller passing displayAlert false can show it another way. The dialog is posted,
        /// not awaited, so this returns before the user taps OK; onPositiveClicked runs later, or
        /// never if no dialog appears.
        /// </summary>
        public string HandleUIException(Exception ex, bool displayAlert = true, string userMessage = null, Action onPositiveClicked = null)
        {
            //An Aggregate Exception is thrown by Task (too) sometimes, wrapping a reqular excepton
            ex = GetInnerException(ex);
            LogUtils.Log(ex.Message);
            LogUtils.Log(ex.StackTrace);
            var msg = "";
            if (userMessage != null)
            {
                msg = userMessage;
            }
            else
            {
                msg = GetExceptionErrorMessage(ex);
            }
            // A new service and repository are created on each call; the exception is logged
            // together with the user-facing message.
            new ExceptionService(new ExceptionRepository()).Log(ex, msg);
            if (displayAlert && showErrors)
            {
                ShowDialog(msg, onPositiveClicked);
            }
            return msg;
        }
        /// <summary>
        /// Same pipeline without a custom message or OK callback. The returned task finishes only
        /// after ShowDialogAsync's task completes, or immediately when no dialog is shown.
        /// </summary>
        public async Task<string> HandleUIExceptionAsync(Exception ex, bool displayAlert = true)
        {
            ex = GetInnerException(ex);
            LogUtils.Log(ex.Message);
            LogUtils.Log(ex.StackTrace);
            var msg = "";
            msg = GetExceptionErrorMessage(ex);
            new ExceptionService(new ExceptionRepository()).Log(ex, msg);
            if (displayAlert && showErrors)
            {
                await ShowDialogAsync(msg);
            }
            return msg;
        }

        /// <summary>
        /// The first matching type test wins, so a type tested earlier takes precedence over any
        /// base type tested later. Network errors get a fixed prefix before the code's text, UI
        /// errors use their code, and SQL errors use their status code.
        /// </summary>
        private string GetExceptionErrorMessage(Exception ex)
        {
            if (ex is UndertenderingNotAllowedException)
            {
                return Context.Resources.GetString(Resource.String.exc_undertendering_not_allowed);
            }
            else if (ex is OvertenderingNotAllowedException)
            {
                return Context.Resources.GetString(Resource.String.exc_overtendering_not_allowed);
            }
            else if (ex is OvertenderingExceedsAllowedLimitException)
            {
                return Context.Resources.GetString(Resource.String.exc_overtendering_exceeds_allowed_limit);
            }
            else if (ex is NetworkCommunicationException)
            {
                var uiEx = (NetworkCommunicationException)ex;
                // Example: a NetworkCommunicationException with ErrorMsgCode NotConnected yields
                // the exc_webexception_start text, a space, then the exc_uierrorcode_not_connected
                // text.
                return Context.Resources.GetString(Resource.String.exc_webexception_start) + " " + GetUIErrorMessage(uiEx.ErrorMsgCode);
            }
            else if (ex is SuspendedTransactionNotFoundException)
            {
                return Context.Resources.GetString(Resource.String.exc_suspendedtransactionnotfound);
            }
            else if (ex is UIException)
            {
                var uiEx = (UIException)ex;
                return GetUIErrorMessage(uiEx.ErrorMsgCode);
            }
            else if (ex is POSSQLException)
            {
                var sqlEx = (POSSQLException)ex;
                return GetSQLStatusCodeMessage(sqlEx.StatusCode);
            }
            // Any type not tested above falls back to the generic text. This includes an
            // AggregateException that was nested inside another and is still wrapped after one
            // unwrap.
            return Context.Resources.GetString(Resource.String.exc_error_generic);
        }
        /// <summary>
        /// NoDataFromUI and any code without a case get the generic error text, so a new enum value
        /// without a case silently shows the generic message.
        /// </summary>
        private string GetUIErrorMessage(UIErrorMsgCode errorCode)
        {
            var errorMessage = string.Empty;
            switch (errorCode)
            {
                case UIErrorMsgCode.ItemblockedForSale:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_item_blocked);
                    break;
                case UIErrorMsgCode.ItemHasVariantRegistration:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_item_has_variant_registration);
                    break;
                case UIErrorMsgCode.NoDataFromUI:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
                case UIErrorMsgCode.NoDataInRequest:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_no_data_in_request);
                    break;
                case UIErrorMsgCode.NotConnected:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_not_connected);
                    break;
                case UIErrorMsgCode.NotDataInModel:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_not_data_in_model);
                    break;
                case UIErrorMsgCode.QuantityNotAvailable:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_quantity_not_available);
                    break;
                case UIErrorMsgCode.RequestError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_request_error);
                    break;
                case UIErrorMsgCode.ResultNoData:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_result_no_data);
                    break;
                case UIErrorMsgCode.ResultError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_result_error);
                    break;
                case UIErrorMsgCode.ServerNoApiResponse:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_server_no_api_response);
                    break;
                case UIErrorMsgCode.ErrorGetVendor:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_vendor_error);
                    break;
                case UIErrorMsgCode.ErrorGetPrice:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_price_error);
                    break;
                case UIErrorMsgCode.ItemQuantityZero:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_item_quantity_zero);
                    break;
                default:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
            }
            return errorMessage;
        }
        /// <summary>
        /// Ok, DeleteError, SQLResultNoData, SQLResultError, DropTableError, BeginTransactionError
        /// and unlisted codes all share the generic text. NotConnected reuses the UI not-connected
        /// string, so users see one message for both sources.
        /// </summary>
        private string GetSQLStatusCodeMessage(SQLStatusCode statusCode)
        {
            var errorMessage = string.Empty;
            switch (statusCode)
            {
                case SQLStatusCode.ConnectionError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_connection_error);
                    break;
                case SQLStatusCode.InsertError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_insert_error);
                    break;
                case SQLStatusCode.NotImplemented:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_not_implemented);
                    break;
                case SQLStatusCode.Ok:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
                case SQLStatusCode.NotConnected:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_uierrorcode_not_connected);
                    break;
                case SQLStatusCode.QueryError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_query_error);
                    break;
                case SQLStatusCode.UpdateError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_update_error);
                    break;
                case SQLStatusCode.CommitError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_commit_error);
                    break;
                case SQLStatusCode.CreateTableError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_create_table_error);
                    break;
                case SQLStatusCode.GeneralError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_general_error);
                    break;
                case SQLStatusCode.DeleteError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
                case SQLStatusCode.SQLResultNoData:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
                case SQLStatusCode.SQLResultError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
                case SQLStatusCode.DropTableError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
                case SQLStatusCode.RollbackError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_rollback_error);
                    break;
                case SQLStatusCode.BeginTransactionError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
                case SQLStatusCode.ConstraintError:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_sqlstatuscode_constraint_error);
                    break;
                default:
                    errorMessage = Context.Resources.GetString(Resource.String.exc_error_generic);
                    break;
            }
            return errorMessage;
        }
    }
}
