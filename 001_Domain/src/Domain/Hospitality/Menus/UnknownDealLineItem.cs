/*
 * Holds a deal line item the menu does not know. Its id, item id, description, quantity, price
 * adjustment and read-only external and kitchen fields are copied from a back office DTO. The
 * DTO's modifier and text modifier DTOs become unknown modifiers. Whether to prompt a send to the
 * kitchen is decided from the item's own kitchen status first, then from its modifiers. Clone
 * copies both modifier lists.
 */
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// A deal line item the back office holds on a line but the deal line of the menu does not know.
    /// </summary>
    public class UnknownDealLineItem : EntityBase
    {
        public string ItemId { get; private set; }
        public string Description { get; private set; }
        public decimal Quantity { get; private set; }
        public decimal PriceAdjustment { get; private set; }
        public string ExternalIdRO { get; private set; }
        public string ExternalLineNoRO { get; private set; }
        public string KitchenStatusRO { get; private set; }
        public string KitchenStatusCodeRO { get; private set; }

        public List<UnknownModifier> UnknownModifiers { get; private set; }
        public List<UnknownTextModifier> UnknownTextModifiers { get; private set; }

        public UnknownDealLineItem(DealLineItemDTO dto)
            : base(dto.Id)
        {
            // Values are read from the DTO once, and the private setters keep them as sent.
            ItemId = dto.ItemId;
            Description = dto.Description;
            Quantity = dto.Qty;
            PriceAdjustment = dto.PriceAdjustment;
            ExternalIdRO = dto.ExternalIdRO;
            ExternalLineNoRO = dto.ExternalLineNoRO;
            KitchenStatusRO = dto.KitchenStatusRO;
            KitchenStatusCodeRO = dto.KitchenStatusCodeRO;

            // Modifiers and text modifiers stay in separate lists, each built from its own DTO
            // list.
            UnknownModifiers = dto.ModifierDTOs.Select(x => new UnknownModifier(x)).ToList();
            UnknownTextModifiers = dto.TextModifierDTOs.Select(x => new UnknownTextModifier(x)).ToList();
        }

        public bool ShouldPromptSendToKitchen
        {
            get
            {
                // The item's own kitchen status is checked first. Its modifiers are only examined
                // when that status alone does not call for a prompt.
                if (KitchenStatus.ShouldPromptSendToKitchen(KitchenStatusRO))
                    return true;

                // Both lists are viewed as Modifier so that one Any call covers them. Empty lists
                // give false.
                return UnknownModifiers.Cast<Modifier>().Concat(UnknownTextModifiers).Any(x => x.ShouldPromptSendToKitchen);
            }
        }

        public UnknownDealLineItem Clone()
        {
            UnknownDealLineItem cloned = (UnknownDealLineItem)this.MemberwiseClone();
            // Fresh lists of cloned modifiers keep the copy's modifiers apart from the original's.
            cloned.UnknownModifiers = this.UnknownModifiers.Select(x => x.Clone()).ToList();
            cloned.UnknownTextModifiers = this.UnknownTextModifiers.Select(x => x.Clone()).ToList();
            return cloned;
        }
    }
}
