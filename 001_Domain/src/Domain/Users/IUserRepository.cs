/*
 * Looks up a user by id or logs one in with a password.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Users
{
    public interface IUserRepository
    {
        User GetUser(string userId);
        User LoginUser(string userId, string password);
    }
}
