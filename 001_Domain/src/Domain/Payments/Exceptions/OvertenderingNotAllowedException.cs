/*
 * Signals over-tendering with a tender type whose AllowOverTendering is off; it carries a fixed
 * message only.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions
{
    public class OvertenderingNotAllowedException : Exception
    {
        public OvertenderingNotAllowedException()
            : base("The tender type does not allow paying more than the balance.")
        {
        }
    }
}
