/*
 * Selects the contact field that ContactSearch matches the search text against.
 */
namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    public enum ContactSearchType
    {
        Name,
        Email,
        Phone,
        Address
    }
}
