/*
 * Carries no message or data; only its type tells the cause.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class SuspendNullTransactionException : Exception
    {
        public SuspendNullTransactionException()
        {
        }
    }
}
