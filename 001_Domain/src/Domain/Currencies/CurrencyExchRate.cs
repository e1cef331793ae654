/*
 * Holds an exchange rate for one currency, identified by its currency code as Id, together with
 * the date it starts from and its factor. Both constructors leave the date at the minimum DateTime
 * and the factor at zero until set.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Currencies
{
    public class CurrencyExchRate : EntityBase, IAggregateRoot
    {
        private DateTime startingDate;
        private decimal currencyFactor;

        public CurrencyExchRate()
        {
            startingDate = default(DateTime);
            currencyFactor = default(decimal);
        }

        public CurrencyExchRate(string currencyCode)
            : base(currencyCode)
        {
            startingDate = default(DateTime);
            currencyFactor = default(decimal);
        }

        public DateTime StartingDate
        {
            get { return startingDate; }
            set { startingDate = value; }
        }

        public decimal CurrencyFactor
        {
            get { return currencyFactor; }
            set { currencyFactor = value; }
        }
    }
}
