/*
 * The result that a card payment records for its authorization request.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Payments
{
    public enum AuthorizationStatus
    {
        Approved,
        Declined,
        Pending,
        NotSent,
        Error,
        Unknown
    }
}
