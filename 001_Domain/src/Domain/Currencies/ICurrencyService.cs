/*
 * Currency lookup contract for callers, mirroring ICurrencyRepository member for member.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Currencies
{
    public interface ICurrencyService
    {
        Currency GetCurrency(string currencyCode);
        CurrencyExchRate GetCurrencyExchRate(string currencyCode);
        List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies();
    }
}
