/*
 * A recipe line holding product modifier groups. Clone copies the line and each of its groups, so
 * the copy gets its own list.
 */
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class RecipeLine : EntityBase
    {
        public List<ProductModifierGroup> ProductModifierGroups { get; set; }

        public RecipeLine()
        {
            ProductModifierGroups = new List<ProductModifierGroup>();
        }

        public RecipeLine Clone()
        {
            RecipeLine cloned = (RecipeLine)this.MemberwiseClone();
            // MemberwiseClone would share this list. Each group is therefore cloned, and that
            // clone in turn copies its own modifiers.
            cloned.ProductModifierGroups = this.ProductModifierGroups.Select(x => x.Clone()).ToList();
            return cloned;
        }
    }
}
