/*
 * The kind of transaction a card payment was: sale, refund, void or unknown.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Payments
{
    public enum PaymentTransactionType
    {
        Sale,
        Refund,
        Void,
        Unknown
    }
}
