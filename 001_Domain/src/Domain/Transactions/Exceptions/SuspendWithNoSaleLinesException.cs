/*
 * Thrown when no sale line exists or every sale line is voided.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class SuspendWithNoSaleLinesException : Exception
    {
        public SuspendWithNoSaleLinesException()
        {
        }
    }
}
