/*
 * Signals voiding a tender line whose tender type has AllowVoiding off; it carries a fixed message
 * only.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions
{
    public class TenderLineVoidingNotAllowedException : Exception
    {
        public TenderLineVoidingNotAllowedException()
            : base("The tender type does not allow voiding its tender lines.")
        {
        }
    }
}
