/*
 * A cash payment, which adds nothing to Payment except its type.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Payments
{
    public class CashPayment : Payment
    {
    }
}
