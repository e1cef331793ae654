/*
 * A Store subclass that adds no members; its implicit constructor runs Store(), which sets a new
 * Address.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Terminals.SpecialCase
{
    public class UnknownStore : Store
    {
    }
}
