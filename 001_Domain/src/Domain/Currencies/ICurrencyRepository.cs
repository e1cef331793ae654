/*
 * Currency data source that CurrencyService forwards to, offering lookups by currency code and the
 * store tender-type currency list.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Currencies
{
    public interface ICurrencyRepository
    {
        Currency GetCurrency(string currencyCode);
        CurrencyExchRate GetCurrencyExchRate(string currencyCode);
        List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies();
    }
}
