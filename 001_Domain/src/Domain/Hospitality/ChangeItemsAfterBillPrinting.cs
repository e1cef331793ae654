/*
 * Settings for whether sale items may change after the bill prints.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public enum ChangeItemsAfterBillPrinting
    {
        Allowed = 0,
        ManagerKeyRequired = 1,
        NotAllowed = 2
    }
}
