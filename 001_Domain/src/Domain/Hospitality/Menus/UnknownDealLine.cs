/*
 * Builds a deal line that the menu does not know directly from a back office DTO, turning its item
 * DTOs and modifier DTOs into unknown items and modifiers. It reports whether any of them still
 * call for a send to the kitchen. Clone copies both lists entry by entry.
 */
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// A deal line the back office holds on a line but the deal of the menu does not know.
    /// </summary>
    public class UnknownDealLine : EntityBase
    {
        public List<UnknownDealLineItem> UnknownDealLineItems { get; private set; }
        public List<UnknownModifier> UnknownDealModifiers { get; private set; }

        public UnknownDealLine(DealLineDTO dto)
            : base(dto.Id)
        {
            // Each DTO becomes its own object, and an empty DTO list gives an empty list.
            UnknownDealLineItems = dto.DealLineItemDTOs.Select(x => new UnknownDealLineItem(x)).ToList();
            UnknownDealModifiers = dto.DealModifierDTOs.Select(x => new UnknownModifier(x)).ToList();
        }

        public bool AnyUnsentModifiers
        {
            get
            {
                // True when any item (counting that item's own modifiers) or any deal modifier
                // should prompt a send to the kitchen. False when both lists are empty or none of
                // them prompts.
                return UnknownDealLineItems.Any(x => x.ShouldPromptSendToKitchen) || UnknownDealModifiers.Any(x => x.ShouldPromptSendToKitchen);
            }
        }

        public UnknownDealLine Clone()
        {
            // The copy gets fresh lists of cloned entries, so changes made to it do not reach the
            // original.
            UnknownDealLine cloned = (UnknownDealLine)this.MemberwiseClone();
            cloned.UnknownDealLineItems = this.UnknownDealLineItems.Select(x => x.Clone()).ToList();
            cloned.UnknownDealModifiers = this.UnknownDealModifiers.Select(x => x.Clone()).ToList();
            return cloned;
        }
    }
}
