/*
 * Currency built from a code alone, keeping every Currency default.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Currencies.SpecialCase
{
    public class UnknownCurrency : Currency
    {
        public UnknownCurrency(string currencyCode)
            : base(currencyCode)
        {
        }
    }
}
