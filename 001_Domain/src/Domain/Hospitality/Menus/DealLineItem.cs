/*
 * A deal line item pairs an id with the HospItem it stands for and the kitchen fields the back
 * office sends back. Equality compares the id and the item's modifier choices. The send-to-kitchen
 * check combines the kitchen status, the line's own state and the item's modifiers. Syncing from a
 * DTO also passes its modifier lines on to the item.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// One of the items a deal line offers to choose from.
    /// </summary>
    public class DealLineItem : EntityBase, IEquatable<DealLineItem>
    {
        public HospItem DealLineHospItem { get; set; }
        public string Description { get; set; }
        public decimal PriceAdjustment { get; set; }

        public string ExternalIdRO { get; set; }
        public string ExternalLineNoRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }

        public DealLineItem()
            : this(null)
        {
        }

        public DealLineItem(string id)
            : base(id)
        {
            Description = string.Empty;
            ExternalIdRO = string.Empty;
            ExternalLineNoRO = string.Empty;
            KitchenStatusRO = string.Empty;
            KitchenStatusCodeRO = string.Empty;
        }

        public DealLineItem Clone()
        {
            // MemberwiseClone shares DealLineHospItem, so the item is cloned as well; otherwise
            // changing the clone's modifiers would change this one's.
            DealLineItem cloned = (DealLineItem)this.MemberwiseClone();
            cloned.DealLineHospItem = this.DealLineHospItem.Clone();
            return cloned;
        }

        public bool Equals(DealLineItem dealLineItem)
        {
            if (dealLineItem == null || this.Id != dealLineItem.Id)
            {
                return false;
            }

            // The comparison goes one way only: every modifier of this item needs a match with the
            // same id and quantity in the other's. Extra modifiers on the other side are not
            // checked.
            return this.DealLineHospItem.SameModifierSelection(dealLineItem.DealLineHospItem);
        }

        public bool ShouldPromptSendToKitchen(bool isSelected)
        {
            // First rule: the kitchen status alone can ask for a prompt.
            if (KitchenStatus.ShouldPromptSendToKitchen(KitchenStatusRO))
                return true;

            // With no kitchen status yet, the line prompts when it is selected or already carries
            // an external line number.
            if (KitchenStatusRO == "")
                if (isSelected || ExternalLineNoRO != "")
                    return true;

            // Otherwise a prompt is needed only if the line is selected and some modifier of its
            // item (unknown ones included) still needs sending.
            return isSelected && DealLineHospItem.AnyUnsentModifiers;
        }

        internal void SyncWithDTO(DealLineItemDTO dto)
        {
            ExternalIdRO = dto.ExternalIdRO;
            ExternalLineNoRO = dto.ExternalLineNoRO;
            KitchenStatusRO = dto.KitchenStatusRO;
            KitchenStatusCodeRO = dto.KitchenStatusCodeRO;

            // The item updates each modifier it knows by id and keeps the others as unknown
            // modifiers, so they still count toward unsent checks.
            dto.ModifierDTOs.ForEach(x => DealLineHospItem.SyncWithModifierDTO(x));
            dto.TextModifierDTOs.ForEach(x => DealLineHospItem.SyncWithTextModifierDTO(x));
        }
    }
}
