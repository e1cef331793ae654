/*
 * A LoyaltyContact subtype that adds nothing but its own type, so callers can tell it apart by a
 * type test.
 */
namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase
{
    public class UnknownLoyaltyContact : LoyaltyContact
    {
        public UnknownLoyaltyContact(string id)
            : base(id)
        {
        }
    }
}
