using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    /// <summary>
    /// The back office answered with a transaction the device cannot handle.
    /// </summary>
    public class UnsupportedTransactionResponseException : Exception
    {
        public enum CauseType
        {
            Currency,
            IncomeExpense,
            IntRequired
        }

        private CauseType cause;

        public UnsupportedTransactionResponseException(CauseType cause)
            : base("Unsupported transaction response: " + cause)
        {
            this.cause = cause;
        }

        public CauseType Cause
        {
            get { return cause; }
        }
    }
}
