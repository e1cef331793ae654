using System;
using System.Globalization;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using DecimalFormat = MelriVik.Mobile.POS.Core.Domain.Utils.Utils.DecimalUtils.DecimalFormat;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// An amount in a currency.
    /// </summary>
    public class Money
    {
        public Money()
        {
        }

        public Money(decimal value, string currencyCode)
            : this(value, new Currency(currencyCode))
        {
        }

        public Money(decimal value, Currency currency)
        {
            Value = value;
            Currency = currency;
        }

        public decimal Value { get; set; }

        public Currency Currency { get; set; }

        public static Money operator -(Money left, Money right)
        {
            return new Money(left.Value - right.Value, left.Currency);
        }

        /// <summary>
        /// The value rounded as the currency rounds amounts, without the currency.
        /// </summary>
        public string RoundForDisplay()
        {
            return RoundForDisplay(false, DecimalFormat.Regular);
        }

        /// <summary>
        /// The value rounded to the currency's amount rounding unit (nearest, down or up as the currency says),
        /// with as many decimals as that unit has, optionally between the currency's prefix and suffix.
        /// </summary>
        public string RoundForDisplay(bool showCurrency, DecimalFormat decimalFormat)
        {
            var unit = Currency.RoundOffAmount;
            var rounded = Value;
            if (unit > 0M)
            {
                switch (Currency.RoundOffTypeAmount)
                {
                    case CurrencyRoundingMethod.RoundDown:
                        rounded = Math.Floor(Value / unit) * unit;
                        break;
                    case CurrencyRoundingMethod.RoundUp:
                        rounded = Math.Ceiling(Value / unit) * unit;
                        break;
                    default:
                        rounded = Math.Round(Value / unit, MidpointRounding.AwayFromZero) * unit;
                        break;
                }
            }

            var decimals = (unit / 1.000000000000000000000000000000000M).Scale;
            var text = rounded.ToString("N" + decimals, CultureInfo.CurrentCulture);

            return showCurrency ? Currency.CurrencyPrefix + text + Currency.CurrencySuffix : text;
        }
    }
}
