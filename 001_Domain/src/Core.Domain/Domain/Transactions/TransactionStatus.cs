namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public enum TransactionStatus
    {
        Normal,
        UnderTendered,
        CanBePosted,
        OverTendered
    }
}
