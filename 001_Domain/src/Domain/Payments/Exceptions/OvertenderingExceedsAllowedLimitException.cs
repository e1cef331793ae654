/*
 * Signals over-tendering beyond the tender type's MaximumOverTenderAmount; it carries a fixed
 * message and no amounts.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Payments.Exceptions
{
    public class OvertenderingExceedsAllowedLimitException : Exception
    {
        public OvertenderingExceedsAllowedLimitException()
            : base("The amount paid exceeds the balance by more than the tender type allows.")
        {
        }
    }
}
