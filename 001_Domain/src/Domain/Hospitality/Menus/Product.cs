/*
 * A product is a HospItem with units of measure and its own modifier groups. The groups are
 * exposed through ModifierGroups, so the base class prices and checks the product's modifiers.
 */
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class Product : HospItem
    {
        public List<UnitOfMeasure> UnitOfMeasures { get; set; }
        public List<ProductModifierGroup> ProductModifierGroups { get; set; }

        public Product(string id)
            : base(id)
        {
            UnitOfMeasures = new List<UnitOfMeasure>();
            ProductModifierGroups = new List<ProductModifierGroup>();
        }

        internal override IEnumerable<ModifierGroup> ModifierGroups
        {
            get { return ProductModifierGroups; }
        }

        public override HospItem Clone()
        {
            // The cast holds because the base clone uses MemberwiseClone, which keeps the runtime
            // type Product.
            Product cloned = (Product)base.Clone();
            // A new list, so adding or removing units on the clone leaves this product alone; the
            // UnitOfMeasure objects stay shared.
            cloned.UnitOfMeasures = new List<UnitOfMeasure>(this.UnitOfMeasures);
            // Each group is cloned, so modifier quantities chosen on the clone do not change the
            // original.
            cloned.ProductModifierGroups = this.ProductModifierGroups.Select(x => x.Clone()).ToList();
            return cloned;
        }
    }
}
