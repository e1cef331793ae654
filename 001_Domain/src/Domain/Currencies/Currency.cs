/*
 * Describes a currency: display text, symbol, prefix and suffix, and two separate round-off
 * settings, one for sales and one for amounts, each a value plus a CurrencyRoundingMethod. Both
 * constructors give the same defaults: empty strings, round-off 1 and RoundNearest.
 */
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Currencies
{
	public class Currency : EntityBase, IAggregateRoot
    {
        public string Description { get; set; }
        public string CurrencySymbol { get; set; }
        public string CurrencyPrefix { get; set; }
        public string CurrencySuffix { get; set; }
        public decimal RoundOffSales { get; set; }
        public decimal RoundOffAmount { get; set; }
        public CurrencyRoundingMethod RoundOffTypeSales { get; set; }
        public CurrencyRoundingMethod RoundOffTypeAmount { get; set; }

        /// <summary>
        /// The Id comes from EntityBase, which generates an upper-case GUID string.
        /// </summary>
        public Currency()
        {
            Description = string.Empty;
            CurrencySymbol = string.Empty;
            CurrencyPrefix = string.Empty;
            CurrencySuffix = string.Empty;
            RoundOffSales = 1M;
            RoundOffAmount = 1M;
            RoundOffTypeSales = CurrencyRoundingMethod.RoundNearest;
            RoundOffTypeAmount = CurrencyRoundingMethod.RoundNearest;
        }

        /// <summary>
        /// The currency code becomes the Id via EntityBase, and a null code falls back to a
        /// generated GUID key.
        /// </summary>
        public Currency(string currencyCode)
            : base(currencyCode)
        {
            Description = string.Empty;
            CurrencySymbol = string.Empty;
            CurrencyPrefix = string.Empty;
            CurrencySuffix = string.Empty;
            RoundOffSales = 1M;
            RoundOffAmount = 1M;
            RoundOffTypeSales = CurrencyRoundingMethod.RoundNearest;
            RoundOffTypeAmount = CurrencyRoundingMethod.RoundNearest;
        }
	}
}
