/*
 * Subtype of SuspendedTransaction with no added members; only its id is set.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Transactions.SpecialCase
{
    public class UnknownSuspendedTransaction : SuspendedTransaction
    {
        public UnknownSuspendedTransaction(string id)
            : base(id)
        {
        }
    }
}
