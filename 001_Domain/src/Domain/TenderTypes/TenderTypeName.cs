namespace MelriVik.Mobile.POS.Core.Domain.TenderTypes
{
    /// <summary>
    /// The tender types the payment screen offers by name: cash, card and (loyalty point) payment.
    /// </summary>
    public enum TenderTypeName
    {
        CASH,
        CARD,
        PAYMENT
    }
}
