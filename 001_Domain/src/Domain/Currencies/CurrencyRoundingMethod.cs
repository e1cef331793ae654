/*
 * Rounding directions that Currency uses for its sales and amount round-off.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Currencies
{
    public enum CurrencyRoundingMethod
    {
        RoundNearest = 0,
        RoundDown = 1,
        RoundUp = 2
    }
}
