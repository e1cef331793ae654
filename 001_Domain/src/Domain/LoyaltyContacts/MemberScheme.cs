/*
 * The scheme a MemberAccount belongs to; it carries only a description.
 */
namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts
{
    public class MemberScheme
    {
        public string Description { get; set; }
    }
}
