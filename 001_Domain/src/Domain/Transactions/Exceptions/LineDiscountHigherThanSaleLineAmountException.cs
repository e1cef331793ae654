/*
 * Thrown when a line discount amount exceeds what is left of the sale line.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class LineDiscountHigherThanSaleLineAmountException : Exception
    {
        public LineDiscountHigherThanSaleLineAmountException()
        {
        }
    }
}
