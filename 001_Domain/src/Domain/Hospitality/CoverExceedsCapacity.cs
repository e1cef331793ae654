/*
 * Settings for how to react when covers exceed seating capacity.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public enum CoverExceedsCapacity
    {
        Allowed = 0,
        Warning = 1,
        NotAllowed = 2
    }
}
