/*
 * Runs each loyalty contact operation as one repository call, handed to
 * TaskPool.RunInSeparateThread together with the caller's callbacks. The repository, set once by
 * the constructor, is the only state, and the service adds no checks or caching of its own.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    public class LoyaltyContactService : ILoyaltyContactService
    {
        private ILoyaltyContactRepository iLoyaltyContactRepository;

        public LoyaltyContactService(ILoyaltyContactRepository iLoyaltyContactRepository)
        {
            this.iLoyaltyContactRepository = iLoyaltyContactRepository;
        }

        public void ContactSearchAsync(ContactSearchType searchType, string search, TaskPool taskPool, Action<List<LoyaltyContact>> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iLoyaltyContactRepository.ContactSearch(searchType, search), onSuccess, onError);
        }

        public void GetLoyaltyContactByCardIdAsync(string cardId, TaskPool taskPool, Action<LoyaltyContact> onSuccess, Action<Exception> onError)
        {
            // The result for a card with no contact is up to the repository; it goes to onSuccess
            // exactly as returned.
            taskPool.RunInSeparateThread(() => iLoyaltyContactRepository.GetLoyaltyContactByCardId(cardId), onSuccess, onError);
        }

        public void GetLoyaltyContactByPhoneNumberAsync(string phoneNumber, TaskPool taskPool, Action<LoyaltyContact> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => iLoyaltyContactRepository.GetLoyaltyContactByPhoneNumber(phoneNumber), onSuccess, onError);
        }

        public void CreateLoyaltyContactAsync(LoyaltyContact loyaltyContact, TaskPool taskPool, Action<LoyaltyContact> onSuccess, Action<Exception> onError)
        {
            // onSuccess receives the contact that the repository returns, which need not be the
            // same object that was passed in.
            taskPool.RunInSeparateThread(() => iLoyaltyContactRepository.CreateLoyaltyContact(loyaltyContact), onSuccess, onError);
        }
    }
}
