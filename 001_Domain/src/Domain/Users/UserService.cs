/*
 * Looks up and logs in staff members through the repository, and hashes the plain password with
 * Encryption.Encrypt before the repository sees it. Each operation comes in three forms: a
 * blocking call, a callback form run through a TaskPool, and a Task form run on the thread pool.
 * Both asynchronous forms wrap the same blocking methods, so they return the same results and
 * differ only in how those results arrive.
 */
using System;
using System.Threading.Tasks;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Users
{
    public class UserService : IUserService
    {
        private IUserRepository iUserRepository;

        public UserService(IUserRepository iUserRepository)
        {
            this.iUserRepository = iUserRepository;
        }

        public User GetUser(string userId)
        {
            return iUserRepository.GetUser(userId);
        }

        /// <summary>
        /// The staff member with this id and (plain) password; the repository holds the password's hash.
        /// </summary>
        public User LoginUser(string userId, string password)
        {
            // The repository gets the 64-digit SHA-256 hex string, not the plain password, so it
            // has to match against stored hashes in that same format.
            return iUserRepository.LoginUser(userId, Encryption.Encrypt(password));
        }

        public void GetUserAsync(string userId, TaskPool taskPool, Action<User> onSuccess, Action<Exception> onError)
        {
            // onSuccess and onError run on the synchronization context that is current when this
            // is called. FromCurrentSynchronizationContext throws if no context is set, so call
            // this from a thread that has one.
            taskPool.RunInSeparateThread(() => GetUser(userId), onSuccess, onError);
        }

        public void LoginUserAsync(string userId, string password, TaskPool taskPool, Action<User> onSuccess, Action<Exception> onError)
        {
            taskPool.RunInSeparateThread(() => LoginUser(userId, password), onSuccess, onError);
        }

        /// <summary>
        /// Exceptions from the repository surface when the task is awaited, not through a callback.
        /// </summary>
        public Task<User> GetUserAsync(string userId)
        {
            return Task.Run(() => GetUser(userId));
        }

        public Task<User> LoginUserAsync(string userId, string password)
        {
            return Task.Run(() => LoginUser(userId, password));
        }
    }
}
