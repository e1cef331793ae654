using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    /// <summary>
    /// A profile question and the contact's yes/no answer to it.
    /// </summary>
    public class Profile : EntityBase
    {
        public Profile(string id)
            : base(id)
        {
        }

        public string Description { get; set; }

        public bool ContactValue { get; set; }
    }
}
