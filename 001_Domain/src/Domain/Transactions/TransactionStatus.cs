/*
 * Lists hospitality order states and tender balance states.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public enum TransactionStatus
    {
        Open = 0,
        BillPrintedNotServed = 1,
        PaidNotServed = 2,
        BillPrintedServed = 3,
        PaidServed = 4,
        Voided = 5,
        Unknown = 99,
        /// <summary>
        /// Unnumbered members follow 99, so Normal is 100 and OverTendered is 103.
        /// </summary>
        Normal,
        UnderTendered,
        CanBePosted,
        OverTendered
    }
}
