using System;
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Users
{
    /// <summary>
    /// A staff member.
    /// </summary>
    public class User : EntityBase
    {
        public User(string id)
            : base(id)
        {
        }

        public string NameOnPOS { get; set; }

        public string StoreId { get; set; }

        /// <summary>
        /// The hash of the staff member's password (see Utils.Encryption).
        /// </summary>
        public string Password { get; set; }

        public bool ChangePassword { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool Blocked { get; set; }

        /// <summary>
        /// Nullable: a user can have no blocking date, so check for null before reading the value.
        /// </summary>
        public DateTime? BlockingDate { get; set; }
    }
}
