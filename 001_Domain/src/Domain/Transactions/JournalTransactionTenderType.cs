/*
 * Numbers journal tender types with fixed codes and gaps, and uses -1 for Unknown.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// Casting an unlisted integer such as 5 gives an undefined value, not Unknown.
    /// </summary>
    public enum JournalTransactionTenderType
    {
        Unknown = -1,
        Cash = 1,
        Check = 2,
        Cards = 3,
        CustomerAccount = 4,
        Currency = 6,
        Voucher = 7,
        GiftCard = 8,
        TenderRemoveFloat = 9,
        Coupons = 10,
        MemberCardPayment = 11,
        SpecialOrderDeposit = 15,
        CurrencyRemoveFloat = 19
    }
}
