using MelriVik.Mobile.POS.Core.Domain.Currencies;

namespace MelriVik.Mobile.POS.Core.Domain.Payments
{
    /// <summary>
    /// A payment in a foreign currency; <see cref="Payment.Amount"/> is in that currency.
    /// </summary>
    public class CurrencyPayment : Payment
    {
        public Currency Currency { get; set; }

        public CurrencyExchRate CurrencyExchRate { get; set; }
    }
}
