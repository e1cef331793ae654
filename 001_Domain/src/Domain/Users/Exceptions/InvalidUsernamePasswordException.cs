/*
 * An exception that carries a fixed message about an invalid username or password and takes no
 * arguments.
 */
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Users.Exceptions
{
    public class InvalidUsernamePasswordException : Exception
    {
        public InvalidUsernamePasswordException()
            : base("Invalid username or password")
        {
        }
    }
}
