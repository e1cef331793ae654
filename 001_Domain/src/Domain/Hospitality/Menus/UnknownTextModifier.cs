using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// A text modifier the back office holds on a line but the menu does not know.
    /// </summary>
    public class UnknownTextModifier : Modifier
    {
        public UnknownTextModifier(TextModifierDTO dto)
            : base(dto.Id)
        {
            Description = dto.Description;
            // Price stays zero and Qty equals OriginalQty, so it adds nothing to the price until
            // its quantity changes.
            OriginalQty = dto.Qty;
            SyncWithDTO(dto.Qty, dto.ExternalIdRO, dto.ExternalLineNumberRO, dto.KitchenStatusRO, dto.KitchenStatusCodeRO);
        }

        public new UnknownTextModifier Clone()
        {
            return (UnknownTextModifier)base.Clone();
        }
    }
}
