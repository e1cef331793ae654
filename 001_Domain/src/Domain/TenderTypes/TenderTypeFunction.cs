namespace MelriVik.Mobile.POS.Core.Domain.TenderTypes
{
    /// <summary>
    /// What a tender type is, as the FUNCTION column of the store's tender types numbers it.
    /// </summary>
    public enum TenderTypeFunction
    {
        Cash = 0,
        Card = 1,
        Cards = Card,
        Credit = Card,
        Pointcard = 2
    }
}
