/*
 * Gives UI code access to currency data through a CurrencyService backed by the SQLite
 * CurrencyRepository. The currency and tender-type lookups pass any exception to HandleUIException
 * with false as its second argument and then rethrow it unchanged. GetCurrencyExchRate turns the
 * unknown-rate special case into an exception.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Currencies.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;

namespace Presentation.Models
{
    public class CurrencyModel : BaseModel
    {
        ICurrencyService currencyService;

        public CurrencyModel (Context context) : base(context)
        {
            currencyService = new CurrencyService (new CurrencyRepository());
        }

        public Currency GetCurrency (string currencyCode)
        {
            try {
                return currencyService.GetCurrency (currencyCode);
            } catch (Exception exception) {
                HandleUIException (exception, false);
                throw;
            }
        }

        public CurrencyExchRate GetCurrencyExchRate (string currencyCode)
        {
            CurrencyExchRate currencyExchRate = currencyService.GetCurrencyExchRate (currencyCode);

            // A plain Exception with no message replaces UnknownCurrencyExchRate, so callers only
            // receive real rates; service exceptions here propagate without going through
            // HandleUIException.
            if (currencyExchRate is UnknownCurrencyExchRate) {
                throw new Exception ();
            }

            return currencyExchRate;
        }

        public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies ()
        {
            try {
                return currencyService.GetStoreTenderTypeCurrencies ();
            } catch (Exception exception) {
                HandleUIException (exception, false);
                throw;
            }
        }
    }
}
