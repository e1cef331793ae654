/*
 * Settings for when menu-type printing is displayed on save.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public enum DisplayMenuTypePrintingOnSave
    {
        Never = 0,
        Always = 1,
        WhenUnsentItemsHaveMenuTypes = 2
    }
}
