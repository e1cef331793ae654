/*
 * A modifier group whose modifiers are deal modifiers. Because of the Modifiers override, the
 * base's SelectedQty, PriceAdjustment and min-selection fill-up all act on DealModifiers. Clone
 * copies each modifier, and Equals compares the id and the chosen quantities.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class DealModifierGroup : ModifierGroup, IEquatable<DealModifierGroup>
    {
        public List<DealModifier> DealModifiers { get; set; }

        public DealModifierGroup(string id)
            : base(id)
        {
            DealModifiers = new List<DealModifier>();
        }

        internal override IEnumerable<Modifier> Modifiers
        {
            get { return DealModifiers; }
        }

        public DealModifierGroup Clone()
        {
            DealModifierGroup cloned = (DealModifierGroup)this.MemberwiseClone();
            // Modifier.Clone is memberwise, so each clone is a separate DealModifier that can be
            // changed alone; the cast back holds because MemberwiseClone keeps the runtime type.
            cloned.DealModifiers = this.DealModifiers.Select(x => (DealModifier)x.Clone()).ToList();
            return cloned;
        }

        public bool Equals(DealModifierGroup dealModifierGroup)
        {
            if (dealModifierGroup == null || this.Id != dealModifierGroup.Id)
            {
                return false;
            }

            // Each modifier here needs one with the same id and Qty in the other group; extra
            // modifiers in the other group do not make it unequal.
            return Modifier.SameSelection(this.DealModifiers, dealModifierGroup.DealModifiers);
        }
    }
}
