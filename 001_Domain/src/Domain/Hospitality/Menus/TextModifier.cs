/*
 * A free-text modifier. SyncWithDTO forwards the DTO's quantity, external id, external line number
 * and kitchen status fields to the base Modifier's overload.
 */
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class TextModifier : Modifier
    {
        public TextModifier(string id)
            : base(id)
        {
        }

        public void SyncWithDTO(TextModifierDTO dto)
        {
            SyncWithDTO(dto.Qty, dto.ExternalIdRO, dto.ExternalLineNumberRO, dto.KitchenStatusRO, dto.KitchenStatusCodeRO);
        }
    }
}
