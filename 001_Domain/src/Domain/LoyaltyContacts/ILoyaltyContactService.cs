/*
 * Loyalty contact search, lookup and creation for callers that must not wait. Each method takes a
 * TaskPool and reports a result to onSuccess, or a failure to onError, instead of returning it.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    public interface ILoyaltyContactService
    {
        void ContactSearchAsync(ContactSearchType searchType, string search, TaskPool taskPool, Action<List<LoyaltyContact>> onSuccess, Action<Exception> onError);
        void GetLoyaltyContactByCardIdAsync(string cardId, TaskPool taskPool, Action<LoyaltyContact> onSuccess, Action<Exception> onError);
        void GetLoyaltyContactByPhoneNumberAsync(string phoneNumber, TaskPool taskPool, Action<LoyaltyContact> onSuccess, Action<Exception> onError);
        void CreateLoyaltyContactAsync(LoyaltyContact loyaltyContact, TaskPool taskPool, Action<LoyaltyContact> onSuccess, Action<Exception> onError);
    }
}
