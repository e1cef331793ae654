/*
 * Represents a deal item made of deal lines, each offering alternative items and modifier groups.
 * It also keeps unknown deal lines for incoming line DTOs whose id matches no known line. Price,
 * description and modifier checks walk the lines first and then defer to the HospItem base
 * results. SyncWithDealLineDTO sends each DTO to its matching DealLine or stores it as an
 * UnknownDealLine. Clone deep-copies both lists so the copy can be edited apart from the original.
 */
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;
using System.Linq;
using System;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class Deal : HospItem
    {
        public List<DealLine> DealLines { get; set; }

        /// <summary>
        /// Set only inside this class; entries come from line DTOs that matched no DealLine id.
        /// </summary>
        public List<UnknownDealLine> UnknownDealLines { get; private set;}

        /// <summary>
        /// Both lists start empty, because the properties below iterate them without null checks.
        /// </summary>
        public Deal()
        {
            this.DealLines = new List<DealLine>();
            this.UnknownDealLines = new List<UnknownDealLine>();
        }

        public Deal(string id)
            : base(id)
        {
            this.DealLines = new List<DealLine>();
            this.UnknownDealLines = new List<UnknownDealLine>();
        }

        public override Money GetFullPrice()
        {
            // Uses the adjusted FullPrice below, in the currency of the base price.
            return new Money(FullPrice, base.Price.Currency);
        }

        /// <summary>
        /// Base full price plus each line's DealLinePriceAdjustment. For example, base 10.00 with
        /// lines adjusting +1.50 and -0.50 gives 11.00.
        /// </summary>
        public override decimal FullPrice
        {
            get
            {
                var fullPrice = base.FullPrice;

                foreach (var dealLine in DealLines)
                {
                    fullPrice += dealLine.DealLinePriceAdjustment;
                }

                return fullPrice;
            }
        }

        public string DealLinesDescription
        {
            get
            {
                var dealLinesDescription = string.Empty;

                foreach (var dealLine in DealLines)
                {
                    // Only the line's current choice is shown; SelectedId falls back to the
                    // default or first item when nothing was chosen.
                    var selectedDealLineItem = dealLine.DealLineItems.FirstOrDefault(x => x.Id == dealLine.SelectedId);

                    if (selectedDealLineItem != null)
                    {
                        dealLinesDescription += "-" + selectedDealLineItem.Description + Environment.NewLine;
                    }
                }

                foreach (var unknownDealLine in UnknownDealLines)
                {
                    // For unknown lines, the first item with non-zero quantity counts as the
                    // choice, and its ItemId is shown.
                    var selectedUnknownDealLineItem = unknownDealLine.UnknownDealLineItems.FirstOrDefault(x => x.Quantity != 0.0M);

                    if (selectedUnknownDealLineItem != null)
                    {
                        dealLinesDescription += "-" + selectedUnknownDealLineItem.ItemId + Environment.NewLine;
                    }
                }

                // Every entry ends in a newline, and trimming newline characters at both ends
                // removes the last one. For example, two entries give "-A", newline, "-B".
                return dealLinesDescription.Trim(Environment.NewLine.ToCharArray());
            }
        }

        public override HospItem Clone()
        {
            Deal cloned = (Deal)base.Clone();

            // Both lists are rebuilt from cloned lines so the copy shares no lists or lines with
            // this deal.
            cloned.DealLines = new List<DealLine>();
            this.DealLines.ForEach(x => cloned.DealLines.Add(x.Clone()));

            cloned.UnknownDealLines = new List<UnknownDealLine>();
            this.UnknownDealLines.ForEach(x => cloned.UnknownDealLines.Add(x.Clone()));

            return cloned;
        }

        /// <summary>
        /// True if any line offers more than one item, has a required modifier group, or has an
        /// item whose HospItem needs required modifiers. Otherwise the base answer decides.
        /// </summary>
        public override bool AnyRequiredModifiers
        {
            get
            {
                foreach (var dealLine in DealLines)
                {
                    if (dealLine.DealLineItems.Count > 1)
                    {
                        return true;
                    }

                    foreach (var dealLineDealModifierGroup in dealLine.DealModifierGroups)
                    {
                        if (dealLineDealModifierGroup.RequiredSelection)
                        {
                            return true;
                        }
                    }

                    foreach (var dealLineItem in dealLine.DealLineItems)
                    {
                        if (dealLineItem.DealLineHospItem.AnyRequiredModifiers)
                        {
                            return true;
                        }
                    }
                }

                return base.AnyRequiredModifiers;
            }
        }

        /// <summary>
        /// Same walk as AnyRequiredModifiers, but it looks for groups holding any modifiers and
        /// items having any modifiers.
        /// </summary>
        public override bool AnyModifiers
        {
            get
            {
                foreach (var dealLine in DealLines)
                {
                    if (dealLine.DealLineItems.Count > 1)
                    {
                        return true;
                    }

                    foreach (var dealLineDealModifierGroup in dealLine.DealModifierGroups)
                    {
                        if (dealLineDealModifierGroup.DealModifiers.Count > 0)
                        {
                            return true;
                        }
                    }

                    foreach (var dealLineItem in dealLine.DealLineItems)
                    {
                        if (dealLineItem.DealLineHospItem.AnyModifiers)
                        {
                            return true;
                        }
                    }
                }

                return base.AnyModifiers;
            }
        }

        /// <summary>
        /// True as soon as any known or unknown line has modifiers waiting for the kitchen;
        /// otherwise the base item decides.
        /// </summary>
        public override bool AnyUnsentModifiers
        {
            get
            {
                foreach (var dealLine in DealLines)
                {
                    if (dealLine.AnyUnsentModifiers)
                        return true;
                }

                foreach (var unknownDealLine in UnknownDealLines)
                {
                    if (unknownDealLine.AnyUnsentModifiers)
                        return true;
                }

                return base.AnyUnsentModifiers;
            }
        }

        /// <summary>
        /// Returns false at the first modifier group on any line that is not RequiredSelection.
        /// Only when every group is required does the base result decide.
        /// </summary>
        public override bool AllRequiredModifiers
        {
            get
            {
                foreach (var dealLine in this.DealLines)
                {
                    foreach (var dealModifierGroup in dealLine.DealModifierGroups)
                    {
                        if (dealModifierGroup.RequiredSelection == false)
                        {
                            return false;
                        }
                    }
                }

                return base.AllRequiredModifiers;
            }
        }

        /// <summary>
        /// When modifiers has been changed, and no longer satisfies the MinSelection (can happen on loading or editing)
        /// This will set the qty's
        /// </summary>
        public override void SatisfyModifierGroupsMinSelectionRestrictions()
        {
            // Every item of each line is processed, not only the selected one, followed by the
            // line's own modifier groups.
            foreach (var dealLine in DealLines)
            {
                foreach (var dealLineItem in dealLine.DealLineItems)
                {
                    dealLineItem.DealLineHospItem.SatisfyModifierGroupsMinSelectionRestrictions();
                }

                foreach (var modifierGroup in dealLine.DealModifierGroups)
                {
                    modifierGroup.SatisfyMinSelectionRestriction();
                }
            }
        }

        private DealLine FindDealLine(string id)
        {
            // Returns the first line with the id, or null; when ids repeat, the first line wins.
            return this.DealLines.Where(x => x.Id == id).FirstOrDefault();
        }

        private void AddUnknownDealLine(DealLineDTO dto)
        {
            this.UnknownDealLines.Add(new UnknownDealLine(dto));
        }

        /// <summary>
        /// A matching line updates in place, and anything else becomes an unknown line. Syncing the
        /// same unmatched DTO twice therefore adds two unknown lines.
        /// </summary>
        internal void SyncWithDealLineDTO(DealLineDTO dto)
        {
            var foundDealLine = FindDealLine(dto.Id);

            if (foundDealLine != null)
            { 
                foundDealLine.SyncWithDTO(dto);
                return;
            }

            //The deal line was not know - and we therefor create a unknown deal line to represent it
            AddUnknownDealLine(dto);
        }
    }
}
