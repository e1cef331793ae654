/*
 * Models one line of a deal: alternative items of which one is selected, modifier groups with
 * quantities, and lists for item and modifier DTOs that match nothing known. SelectedId resolves
 * the current choice, and DealLinePriceAdjustment, Equals and AnyUnsentModifiers all depend on it.
 * SyncWithDTO first sets the selection from the DTO, then updates matching modifiers and items by
 * id and stores the rest as unknown entries.
 */
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Images;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Base;
using System.Linq;
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class DealLine : EntityBase, IEquatable<DealLine>
    {
        public string Description { get; set; }
        public ImageView Image { get; set; }
        public List<DealLineItem> DealLineItems { get; set; }
        public int MinQty { get; set; }

        /// <summary>
        /// Holds the explicit choice; it stays empty until SelectDealLineItem or a DTO sync sets
        /// it, and SelectedId supplies a fallback until then.
        /// </summary>
        private string selectedId;

        public string DefaultDealLineItemId { get; set; }

        public List<DealModifierGroup> DealModifierGroups { get; set; }

        /// <summary>
        /// Private setters: entries are added only by the sync methods here, and Clone replaces the
        /// lists.
        /// </summary>
        public List<UnknownDealLineItem> UnknownDealLineItems { get; private set; }

        public List<UnknownModifier> UnknownDealModifiers { get; private set; }

        /// <summary>
        /// Only the unknown lists are created here. Callers must assign DealLineItems and
        /// DealModifierGroups before using the members that iterate them.
        /// </summary>
        public DealLine(string id)
            : base(id)
        {
            this.UnknownDealLineItems = new List<UnknownDealLineItem>();
            this.UnknownDealModifiers = new List<UnknownModifier>();
        }

        public DealLine()
        {
            this.UnknownDealLineItems = new List<UnknownDealLineItem>();
            this.UnknownDealModifiers = new List<UnknownModifier>();
        }

        /// <summary>
        /// Falls back in order to the explicit selection, then DefaultDealLineItemId, then the
        /// first item's id, then an empty string when there are no items. For example, with no
        /// choice, no default and items [A, B], it returns A.
        /// </summary>
        public string SelectedId
        {
            get
            {
                if (string.IsNullOrEmpty(selectedId))
                {
                    if (string.IsNullOrEmpty(DefaultDealLineItemId))
                    {
                        if (DealLineItems == null || DealLineItems.Count == 0)
                        {
                            return string.Empty;
                        }

                        return DealLineItems[0].Id;
                    }
                    else
                    {
                        return DefaultDealLineItemId;
                    }
                }
                return selectedId;
            }
        }

        /// <summary>
        /// Stores only the id, so the item need not be in DealLineItems; a null argument throws.
        /// </summary>
        public void SelectDealLineItem(DealLineItem dealLineItemToSelect)
        {
            selectedId = dealLineItemToSelect.Id;
        }

        /// <summary>
        /// Returns the deal lines price adjustment
        /// </summary>
        public decimal DealLinePriceAdjustment
        {
            get
            {
                // Adds the modifier adjustment, the selected item's own adjustment and, when that
                // item's HospItem is a Recipe, its recipe line adjustment. For example, +1.00,
                // +0.50 and +0.25 give 1.75.
                decimal dealLinePriceAdjustment = 0.0M;

                dealLinePriceAdjustment += DealModifierPriceAdjustment;

                // If SelectedId names no item in the list, only the modifier adjustment counts.
                var selectedItem = DealLineItems.FirstOrDefault(x => x.Id == SelectedId);

                if (selectedItem != null)
                {
                    dealLinePriceAdjustment += selectedItem.PriceAdjustment;

                    if (selectedItem.DealLineHospItem is Recipe)
                    {
                        dealLinePriceAdjustment += (selectedItem.DealLineHospItem as Recipe).RecipeLinePriceAdjustment;
                    }
                }
                return dealLinePriceAdjustment;
            }
        }

        /// <summary>
        /// Returns the price adjustment of all modifiers
        /// </summary>
        public decimal DealModifierPriceAdjustment
        {
            get
            {
                decimal dealModifierPriceAdjustment = 0.0M;
                foreach (var dealModifierGroup in DealModifierGroups)
                {
                    foreach (var dealModifier in dealModifierGroup.DealModifiers)
                    {
                        // Charges only the change from the original quantity, so removing a
                        // default modifier gives a negative amount. For example, price 0.50 with
                        // Qty 0 and OriginalQty 1 gives -0.50.
                        dealModifierPriceAdjustment += (dealModifier.Price * (dealModifier.Qty - dealModifier.OriginalQty));
                    }
                }
                return dealModifierPriceAdjustment;
            }
        }

        public new DealLine Clone()
        {
            // The memberwise copy keeps scalar values such as selectedId and MinQty and still
            // shares Image by reference. Each list is then rebuilt from cloned entries so edits to
            // the copy do not reach this line.
            DealLine cloned = (DealLine)base.MemberwiseClone();

            cloned.DealLineItems = new List<DealLineItem>();
            this.DealLineItems.ForEach(x => cloned.DealLineItems.Add(x.Clone()));

            cloned.DealModifierGroups = new List<DealModifierGroup>();
            this.DealModifierGroups.ForEach(x => cloned.DealModifierGroups.Add(x.Clone()));

            cloned.UnknownDealLineItems = new List<UnknownDealLineItem>();
            this.UnknownDealLineItems.ForEach(x => cloned.UnknownDealLineItems.Add(x.Clone()));

            cloned.UnknownDealModifiers = new List<UnknownModifier>();
            this.UnknownDealModifiers.ForEach(x => cloned.UnknownDealModifiers.Add(x.Clone()));

            return cloned;
        }

        /// <summary>
        /// Lines are equal when their ids and effective selections match and every item and
        /// modifier group here has an equal counterpart in the other. The check runs one way only,
        /// so extra entries in the other line and the unknown lists are not compared.
        /// </summary>
        public bool Equals(DealLine dealLine)
        {
            if (dealLine == null || this.Id != dealLine.Id)
            {
                return false;
            }

            if (this.SelectedId != dealLine.SelectedId)
            {
                return false;
            }

            foreach (var dlItem in this.DealLineItems)
            {   
                if(dealLine.DealLineItems.FirstOrDefault(x => x.Equals(dlItem)) == null)
                {
                    return false;
                }
            }

            foreach (var dm in this.DealModifierGroups)
            {
                if (dealLine.DealModifierGroups.FirstOrDefault(x => x.Equals(dm)) == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each item is asked with a flag saying whether it is the current choice. Modifiers,
        /// unknown items and unknown modifiers follow, and the check stops at the first true.
        /// </summary>
        public bool AnyUnsentModifiers
        {
            get
            {
                foreach (var dealLineItem in DealLineItems)
                {
                    if (dealLineItem.ShouldPromptSendToKitchen(this.SelectedId == dealLineItem.Id))
                    {
                        return true;
                    }
                }

                foreach (var modifierGroup in this.DealModifierGroups)
                {
                    foreach (var modifier in modifierGroup.DealModifiers)
                    {
                        if (modifier.ShouldPromptSendToKitchen)
                        {
                            return true;
                        }
                    }
                }

                foreach (var unknownDealLineItem in this.UnknownDealLineItems)
                {
                    if (unknownDealLineItem.ShouldPromptSendToKitchen)
                    {
                        return true;
                    }
                }

                foreach (var unknownModifier in this.UnknownDealModifiers)
                {
                    if (unknownModifier.ShouldPromptSendToKitchen)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Flattens all groups and takes the first modifier with the id, so an id repeated across
        /// groups resolves to the earliest group. Returns null when nothing matches.
        /// </summary>
        private DealModifier FindDealModifier(string id)
        {
            var allDealModifiers = new List<DealModifier>();

            foreach (var dmg in this.DealModifierGroups)
            {
                foreach (var dm in dmg.DealModifiers)
                {
                    allDealModifiers.Add(dm);
                }
            }

            var foundDealModifier = allDealModifiers.Where(x => x.Id == id).FirstOrDefault();

            if (foundDealModifier != null)
                return foundDealModifier;

            return null;
        }

        private DealLineItem FindDealLineItem(string id)
        {
            return DealLineItems.Where(x => x.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// A matched modifier updates in place; an unmatched one is stored as an UnknownModifier
        /// built from the DTO's fields.
        /// </summary>
        private void SyncWithDealModifierDTO(ModifierDTO dto)
        {
            var foundDealModifier = FindDealModifier(dto.Id);

            if (foundDealModifier != null)
            {
                foundDealModifier.SyncWithDTO(dto);
                return;
            }

            //Deal line modifier not found that match the id
            AddUnknownDealModifier(dto);
        }

        /// <summary>
        /// A matched item updates in place; an unmatched one is stored as an UnknownDealLineItem.
        /// </summary>
        private void SyncWithDealLineItemDTO(DealLineItemDTO dto)
        {
            var foundDealLineItem = FindDealLineItem(dto.Id);

            if (foundDealLineItem != null)
            {
                foundDealLineItem.SyncWithDTO(dto);
                return;
            }

            AddUnknownDealLineItem(dto);
        }

        private void AddUnknownDealModifier(ModifierDTO dto)
        {
            UnknownDealModifiers.Add(new UnknownModifier(dto.Id, dto.ItemId, dto.Description, dto.Price, dto.Qty, dto.ExternalIdRO, dto.ExternalLineNumberRO, dto.KitchenStatusRO, dto.KitchenStatusCodeRO));
        }

        private void AddUnknownDealLineItem(DealLineItemDTO dto)
        {
            UnknownDealLineItems.Add(new UnknownDealLineItem(dto));
        }

        /// <summary>
        /// With no item DTOs, or none with non-zero quantity, the current selection stays as it is.
        /// Otherwise the first non-zero DTO whose id matches a known item becomes the choice.
        /// </summary>
        private void SyncDealLineItemSelection(DealLineDTO dto)
        {
            if (dto.DealLineItemDTOs.Count() == 0)
            {
                return;
            }

            // Quantity marks the chosen item. For example, quantities [0, 1, 1] select the second
            // DTO.
            var selectedDealLineItemDTO = dto.DealLineItemDTOs.Where(x => x.Qty != 0.0M).FirstOrDefault();

            if (selectedDealLineItemDTO != null)
            {
                var foundDealLineItem = FindDealLineItem(selectedDealLineItemDTO.Id);

                if (foundDealLineItem != null)
                {
                    this.SelectDealLineItem(foundDealLineItem);
                }
            }
        }

        /// <summary>
        /// Order is selection, then modifiers, then items. Every unmatched DTO is appended to an
        /// unknown list, so repeating a sync adds duplicates there.
        /// </summary>
        internal void SyncWithDTO(DealLineDTO dto)
        {
            SyncDealLineItemSelection(dto);

            foreach (var dtoModifierDTO in dto.DealModifierDTOs)
            {
                SyncWithDealModifierDTO(dtoModifierDTO);
            }

            foreach (var dealLineItemDTO in dto.DealLineItemDTOs)
            {
                SyncWithDealLineItemDTO(dealLineItemDTO);
            }
        }
    }
}
