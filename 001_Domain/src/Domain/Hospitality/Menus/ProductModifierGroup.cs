/*
 * A modifier group that keeps product modifiers and text modifiers in separate lists, both created
 * empty by the constructor. The base class sees them as one sequence of modifiers, and Clone gives
 * the copy its own lists of copied modifiers.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class ProductModifierGroup : ModifierGroup
    {
        public List<ProductModifier> ProductModifiers { get; set; }
        public List<TextModifier> TextModifiers { get; set; }

        public ProductModifierGroup(string id)
            : base(id)
        {
            ProductModifiers = new List<ProductModifier>();
            TextModifiers = new List<TextModifier>();
        }

        internal override IEnumerable<Modifier> Modifiers
        {
            // Product modifiers come first, then text modifiers. The sequence is built on each
            // read, so it reflects later changes to either list.
            get { return ProductModifiers.Cast<Modifier>().Concat(TextModifiers); }
        }

        public ProductModifierGroup Clone()
        {
            ProductModifierGroup cloned = (ProductModifierGroup)this.MemberwiseClone();
            // MemberwiseClone leaves both lists shared, so they are replaced here. Without this,
            // adding to the copy's lists would also change the original's.
            cloned.ProductModifiers = this.ProductModifiers.Select(x => (ProductModifier)x.Clone()).ToList();
            cloned.TextModifiers = this.TextModifiers.Select(x => (TextModifier)x.Clone()).ToList();
            return cloned;
        }
    }
}
