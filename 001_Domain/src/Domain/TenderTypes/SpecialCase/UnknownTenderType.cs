/*
 * A TenderType subtype that adds nothing but its type, for type tests.
 */
namespace MelriVik.Mobile.POS.Core.Domain.TenderTypes.SpecialCase
{
    public class UnknownTenderType : TenderType
    {
        public UnknownTenderType(string tenderTypeId)
            : base(tenderTypeId)
        {
        }
    }
}
