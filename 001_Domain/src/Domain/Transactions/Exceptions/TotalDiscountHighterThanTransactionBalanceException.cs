/*
 * Thrown when a total discount amount exceeds the balance without the existing total discount.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class TotalDiscountHighterThanTransactionBalanceException : Exception
    {
        public TotalDiscountHighterThanTransactionBalanceException()
        {
        }
    }
}
