/*
 * Thrown by VoidTransaction while any tender line is still unvoided.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions.Exceptions
{
    public class VoidingDueToTenderlinesExceptions : Exception
    {
        public VoidingDueToTenderlinesExceptions()
        {
        }
    }
}
