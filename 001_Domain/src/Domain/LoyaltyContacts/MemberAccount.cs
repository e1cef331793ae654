using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    /// <summary>
    /// A loyalty contact's account: its points and its scheme.
    /// </summary>
    public class MemberAccount : EntityBase
    {
        public MemberAccount(string id)
            : base(id)
        {
        }

        public int PointsBalance { get; set; }

        public MemberScheme MemberScheme { get; set; }
    }
}
