/*
 * Has no message or payload; callers tell it apart by its type alone.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class SuspendedTransactionNotFoundException : Exception
    {
        public SuspendedTransactionNotFoundException()
        {
        }
    }
}
