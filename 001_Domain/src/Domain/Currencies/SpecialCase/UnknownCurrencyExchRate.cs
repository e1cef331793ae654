/*
 * Exchange rate built from a code alone, with zero factor and default date.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Currencies.SpecialCase
{
    public class UnknownCurrencyExchRate : CurrencyExchRate
    {
        public UnknownCurrencyExchRate(string currencyCode)
            : base(currencyCode)
        {
        }
    }
}
