/*
 * Sealed Customer subclass created from a customer id alone.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Customers.SpecialCase
{
    public sealed class UnknownCustomer : Customer
    {
        public UnknownCustomer(string customerId) : base(customerId)
        {
        }
    }
}
