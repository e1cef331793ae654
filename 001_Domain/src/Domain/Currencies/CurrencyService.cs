/*
 * Implements ICurrencyService by forwarding each lookup unchanged to the injected currency
 * repository, with no caching, checks or conversion of results.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Currencies
{
    public class CurrencyService : ICurrencyService
    {
        private ICurrencyRepository iCurrencyRepository;

        /// <summary>
        /// The repository is not null-checked, so a null one fails only when a lookup is first
        /// made.
        /// </summary>
        public CurrencyService(ICurrencyRepository iCurrencyRepository)
        {
            this.iCurrencyRepository = iCurrencyRepository;
        }

        public Currency GetCurrency(string currencyCode)
        {
            return iCurrencyRepository.GetCurrency(currencyCode);
        }

        public CurrencyExchRate GetCurrencyExchRate(string currencyCode)
        {
            return iCurrencyRepository.GetCurrencyExchRate(currencyCode);
        }

        public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies()
        {
            return iCurrencyRepository.GetStoreTenderTypeCurrencies();
        }
    }
}
