using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace MelriVik.Mobile.POS.Core.Domain.Payments
{
    /// <summary>
    /// A payment with loyalty points, counted in the points' currency.
    /// </summary>
    public class PointPayment : Payment
    {
        public Currency Currency { get; set; }

        public CurrencyExchRate CurrencyExchRate { get; set; }
    }
}
