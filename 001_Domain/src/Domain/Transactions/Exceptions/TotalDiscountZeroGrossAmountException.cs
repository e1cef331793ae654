/*
 * Thrown when a positive total discount percentage meets nothing discountable.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class TotalDiscountZeroGrossAmountException : Exception
    {
        public TotalDiscountZeroGrossAmountException()
        {
        }
    }
}
