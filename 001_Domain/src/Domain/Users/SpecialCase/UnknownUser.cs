/*
 * A User subtype that only passes the given id to the base constructor.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Users.SpecialCase
{
    public class UnknownUser : User
    {
        public UnknownUser(string userId)
            : base(userId)
        {
        }
    }
}
