/*
 * A deal on an item line, made of item lines and deal-level modifiers.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality
{
    public class DealLineDTO
    {
        public string Id { get; set; }
        public List<DealLineItemDTO> DealLineItemDTOs { get; set; }
        public List<ModifierDTO> DealModifierDTOs { get; set; }

        /// <summary>
        /// Both lists start empty, so callers can add to them without a null check.
        /// </summary>
        public DealLineDTO()
        {
            DealLineItemDTOs = new List<DealLineItemDTO>();
            DealModifierDTOs = new List<ModifierDTO>();
        }
    }
}
