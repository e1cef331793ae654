/*
 * Thrown by SetLineDiscountPercentage when the percentage is above 100.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class LineDiscountPercentageTooHighException : Exception
    {
        public LineDiscountPercentageTooHighException()
        {
        }
    }
}
