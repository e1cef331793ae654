using System;
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// A group of modifiers with its selection rules: the quantities chosen in the group must add up to at least
    /// MinSelection and at most MaxSelection; RequiredSelection asks for a choice when the item is ordered.
    /// </summary>
    public abstract class ModifierGroup : EntityBase
    {
        public string Description { get; set; }
        public int MinSelection { get; set; }
        public int MaxSelection { get; set; }
        public bool RequiredSelection { get; set; }

        protected ModifierGroup(string id)
            : base(id)
        {
            Description = string.Empty;
        }

        internal abstract IEnumerable<Modifier> Modifiers { get; }

        public decimal SelectedQty
        {
            // Sums every modifier the subclass lists, so text modifiers count toward the selection
            // in ProductModifierGroup.
            get { return Modifiers.Sum(x => x.Qty); }
        }

        public decimal PriceAdjustment
        {
            get { return Modifiers.Sum(x => x.PriceAdjustment); }
        }

        /// <summary>
        /// When the chosen quantities fall short of MinSelection, raises the quantities of the modifiers in
        /// their order, each up to its MaxQty, until the group reaches MinSelection.
        /// </summary>
        public void SatisfyMinSelectionRestriction()
        {
            foreach (var modifier in Modifiers)
            {
                // Recomputed for each modifier because earlier ones may just have been raised.
                // Example: MinSelection 3, two modifiers at 0 with MaxQty 2: the first goes to 2,
                // the second to 1.
                decimal missing = MinSelection - SelectedQty;
                if (missing <= 0)
                {
                    return;
                }

                // A modifier at or over its MaxQty is left as it is; if every one is full, the
                // group stays below MinSelection.
                decimal room = modifier.MaxQty - modifier.Qty;
                if (room > 0)
                {
                    modifier.Qty += Math.Min(room, missing);
                }
            }
        }
    }
}
