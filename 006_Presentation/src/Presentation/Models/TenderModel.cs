/*
 * Builds cash, currency, point and card payments and adds them to a PayableTransaction, and offers
 * change-back, tender-line voiding and tender-type lookups. Each tender type is resolved through a
 * SQLite-backed TenderTypeService scoped to the current terminal's store. Each payment is stamped
 * with the UTC time and the current terminal's store, terminal and user ids. The Add methods
 * return true on success, and false after HandleUIException if the lookup or the add throws. The
 * lookup methods return an UnknownTenderType instead of failing.
 */
using System;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using Presentation.Utils;

namespace Presentation.Models
{
    public class TenderModel : BaseModel
    {
        public TenderModel(Context context = null, IRefreshListener refreshListener = null) : base(context,
            refreshListener)
        {
            tenderTypeService =
                new TenderTypeService(new TenderTypeRepository());
        }

        ITenderTypeService tenderTypeService;

        /// <summary>
        /// Resolves the CASH tender type for the store, fills the payment and adds it through
        /// AddTenderLine; any failure, including a missing current terminal, is reported and yields
        /// false.
        /// </summary>
        public bool AddCashTender(PayableTransaction transaction, Money amount)
        {
            bool returnVal = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.CASH,
                    AppData.TerminalGetCurrent(Context).Store.Id);
                var newPayment = new CashPayment();
                newPayment.Amount = amount;
                newPayment.TenderType = tenderType;
                newPayment.DateTime = DateTime.UtcNow;
                newPayment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                newPayment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                newPayment.StaffId = AppData.TerminalGetCurrent(Context).User.Id;

                transaction.AddTenderLine(newPayment);
            }
            catch (Exception e)
            {
                HandleUIException(e);
                returnVal = false;
            }
            return returnVal;
        }

        /// <summary>
        /// The tender type is looked up by the currency's id as its currency code. The decimal
        /// amount is wrapped in Money with that currency, and the line goes through
        /// AddCurrencyTenderLine, which is separate from the cash and card path.
        /// </summary>
        public bool AddCurrencyTender(PayableTransaction transaction, decimal amount, Currency currency,
            CurrencyExchRate currencyExchRate)
        {
            bool returnVal = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByCurrencyCode(currency.Id,
                    AppData.TerminalGetCurrent(Context).Store.Id);
                var newPayment = new CurrencyPayment()
                {
                    Amount = new Money(amount, currency),
                    TenderType = tenderType,
                    DateTime = DateTime.UtcNow,
                    StoreId = AppData.TerminalGetCurrent(Context).Store.Id,
                    TerminalId = AppData.TerminalGetCurrent(Context).Id,
                    StaffId = AppData.TerminalGetCurrent(Context).User.Id,
                    Currency = currency,
                    CurrencyExchRate = currencyExchRate
                };
                transaction.AddCurrencyTenderLine(newPayment);
            }
            catch (Exception e)
            {
                HandleUIException(e);
                returnVal = false;
            }
            return returnVal;
        }

        /// <summary>
        /// Point payments use the PAYMENT tender type and keep both the currency and its exchange
        /// rate; they are added through AddPointTenderLine.
        /// </summary>
        public bool AddPointTender(PayableTransaction transaction, Money amount, Currency currency, CurrencyExchRate currencyExchRate)
        {
            bool returnVal = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.PAYMENT,
                    AppData.TerminalGetCurrent(Context).Store.Id);
                var newPayment = new PointPayment()
                {
                    Amount = amount,
                    TenderType = tenderType,
                    DateTime = DateTime.UtcNow,
                    StoreId = AppData.TerminalGetCurrent(Context).Store.Id,
                    TerminalId = AppData.TerminalGetCurrent(Context).Id,
                    StaffId = AppData.TerminalGetCurrent(Context).User.Id,
                    Currency = currency,
                    CurrencyExchRate = currencyExchRate
                };
                transaction.AddPointTenderLine(newPayment);
            }
            catch (Exception e)
            {
                HandleUIException(e);
                returnVal = false;
            }
            return returnVal;
        }

        /// <summary>
        /// Same as AddCashTender but with the CARD tender type and a CardPayment.
        /// </summary>
        public bool AddCardTender(PayableTransaction transaction, Money amount)
        {
            bool returnVal = true;
            try
            {
                var tenderType = tenderTypeService.GetTenderTypeByName(TenderTypeName.CARD,
                    AppData.TerminalGetCurrent(Context).Store.Id);
                var newPayment = new CardPayment();
                newPayment.Amount = amount;
                newPayment.TenderType = tenderType;
                newPayment.DateTime = DateTime.UtcNow;
                newPayment.StoreId = AppData.TerminalGetCurrent(Context).Store.Id;
                newPayment.TerminalId = AppData.TerminalGetCurrent(Context).Id;
                newPayment.StaffId = AppData.TerminalGetCurrent(Context).User.Id;
                transaction.AddTenderLine(newPayment);

            }
            catch (Exception e)
            {
                HandleUIException(e);
                returnVal = false;
            }
            return returnVal;
        }

        /// <summary>
        /// The transaction computes the change-back payment, which is then added as a tender line
        /// and returned. There is no try/catch, so failures reach the caller.
        /// </summary>
        public Payment CashBack(PayableTransaction transaction)
        {
            Payment newPayment = transaction.GetChangeBackPayment();
            transaction.AddTenderLine(newPayment);
            return newPayment;
        }

        /// <summary>
        /// On failure it returns an UnknownTenderType with an empty id.
        /// </summary>
        public TenderType GetTenderTypeByName(TenderTypeName name)
        {
            try
            {
                return tenderTypeService.GetTenderTypeByName(name,
                    AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception e)
            {
                HandleUIException(e, false);
            }
            return new UnknownTenderType("");
        }

        /// <summary>
        /// On failure it returns an UnknownTenderType carrying the requested id.
        /// </summary>
        public TenderType GetTenderTypeById(string tenderId)
        {
            try
            {
                return tenderTypeService.GetTenderById(tenderId,
                    AppData.TerminalGetCurrent(Context).Store.Id);
            }
            catch (Exception e)
            {
                HandleUIException(e, false);
            }
            return new UnknownTenderType(tenderId);
        }

        /// <summary>
        /// onSuccess runs only after the void succeeds. Only TenderLineVoidingNotAllowedException
        /// is caught here; any other exception reaches the caller.
        /// </summary>
        public void VoidTenderLine(PayableTransaction transaction, TenderLine tenderLine, Action onSuccess)
        {
            try
            {
                transaction.VoidTenderLine(tenderLine.LineNumber);
                onSuccess();
            }
            catch (TenderLineVoidingNotAllowedException e)
            {
                HandleUIException(e);
            }
        }
    }
}
