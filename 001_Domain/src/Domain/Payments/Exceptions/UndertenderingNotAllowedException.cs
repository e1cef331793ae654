/*
 * Signals under-tendering with a tender type whose AllowUnderTendering is off; it carries a fixed
 * message only.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions
{
    public class UndertenderingNotAllowedException : Exception
    {
        public UndertenderingNotAllowedException()
            : base("The tender type does not allow paying less than the balance.")
        {
        }
    }
}
