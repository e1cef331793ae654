/*
 * Thrown by SetTotalDiscountPercentage when the percentage is above 100.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class TotalDiscountPercentageTooHighException : Exception
    {
        public TotalDiscountPercentageTooHighException()
        {
        }
    }
}
