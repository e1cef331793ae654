using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// An item of a line the back office sent, holding the line's modifier, text modifier and deal line DTOs
    /// until it is matched with an item of the menu.
    /// </summary>
    public class UnknownHospItem : HospItem
    {
        public bool IsADeal { get; set; }
        public List<ModifierDTO> ModifierDTOs { get; private set; }
        public List<TextModifierDTO> TextModifierDTOs { get; private set; }
        public List<DealLineDTO> DealLineDTOs { get; private set; }
        public List<UnknownDealLine> UnknownDealLines { get; private set; }

        public UnknownHospItem(string id)
            : base(id)
        {
            ModifierDTOs = new List<ModifierDTO>();
            TextModifierDTOs = new List<TextModifierDTO>();
            DealLineDTOs = new List<DealLineDTO>();
            UnknownDealLines = new List<UnknownDealLine>();
        }

        /// <summary>
        /// Used when the menu does not know the item: its DTOs become unknown modifiers and deal lines.
        /// </summary>
        public void ConvertDTOsToUnknownModifiers()
        {
            // Appends without clearing the lists, so a second call adds every DTO a second time.
            // Null DTO lists are never set here, as their setters are private.
            ModifierDTOs.ForEach(x => UnknownModifiers.Add(new UnknownModifier(x)));
            TextModifierDTOs.ForEach(x => UnknownTextModifiers.Add(new UnknownTextModifier(x)));
            DealLineDTOs.ForEach(x => UnknownDealLines.Add(new UnknownDealLine(x)));
        }

        /// <summary>
        /// Adds the unknown deal lines to the base check, so a deal line with an unsent item or
        /// modifier makes this true.
        /// </summary>
        public override bool AnyUnsentModifiers
        {
            get { return UnknownDealLines.Any(x => x.AnyUnsentModifiers) || base.AnyUnsentModifiers; }
        }

        public override HospItem Clone()
        {
            // Deep copies the unknown deal lines on top of what the base clone copies.
            UnknownHospItem cloned = (UnknownHospItem)base.Clone();
            cloned.UnknownDealLines = this.UnknownDealLines.Select(x => x.Clone()).ToList();
            return cloned;
        }
    }
}
