/*
 * Offers user lookup and login in three forms: blocking calls, callbacks that take a TaskPool, and
 * Task-returning methods.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Users
{
    public interface IUserService
    {
        User GetUser(string userId);

        User LoginUser(string userId, string password);

        void GetUserAsync(string userId, TaskPool taskPool, Action<User> onSuccess, Action<Exception> onError);
        void LoginUserAsync(string userId, string password, TaskPool taskPool, Action<User> onSuccess, Action<Exception> onError);
        /// <summary>
        /// These overloads differ from the callback ones only in their parameters, which C#
        /// requires.
        /// </summary>
        System.Threading.Tasks.Task<User> GetUserAsync(string userId);
        System.Threading.Tasks.Task<User> LoginUserAsync(string userId, string password);
    }
}
