/*
 * The synchronous store of loyalty contacts: lookup by card or by phone, search by a chosen field,
 * and creation. LoyaltyContactService calls it through a TaskPool.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    public interface ILoyaltyContactRepository
    {
        LoyaltyContact GetLoyaltyContactByCardId(string cardId);
        LoyaltyContact GetLoyaltyContactByPhoneNumber(string phoneNumber);
        List<LoyaltyContact> ContactSearch(ContactSearchType searchType, string search);
        LoyaltyContact CreateLoyaltyContact(LoyaltyContact loyaltyContact);
    }
}
