/*
 * A hospitality item made of ingredients and recipe lines, where each line holds product modifier
 * groups. It hands those groups and the ingredients to the base class as its modifier groups and
 * modifiers. It sums the groups' price adjustments, and Clone rebuilds both lists from copies.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class Recipe : HospItem
    {
        public List<Ingredient> Ingredients { get; set; }
        public List<RecipeLine> RecipeLines { get; set; }
        public string Uom { get; set; }

        public Recipe(string id)
            : base(id)
        {
            Ingredients = new List<Ingredient>();
            RecipeLines = new List<RecipeLine>();
            Uom = string.Empty;
        }

        internal override IEnumerable<ModifierGroup> ModifierGroups
        {
            // Flattens the groups of every recipe line in order. A recipe with no lines, or lines
            // with no groups, gives an empty sequence.
            get { return RecipeLines.SelectMany(x => x.ProductModifierGroups); }
        }

        internal override IEnumerable<Modifier> Modifiers
        {
            // Ingredients come first, followed by whatever modifiers the base class reports.
            get { return Ingredients.Cast<Modifier>().Concat(base.Modifiers); }
        }

        /// <summary>
        /// What the modifiers chosen on the recipe lines add to the price
        /// </summary>
        public decimal RecipeLinePriceAdjustment
        {
            // Each group's adjustment is added. For example, groups adjusting by 0.50 and 1.25
            // give 1.75, and no groups give 0.
            get { return ModifierGroups.Sum(x => x.PriceAdjustment); }
        }

        public override HospItem Clone()
        {
            // The base copy is cast to Recipe. Its two lists are then rebuilt from copies of each
            // ingredient and line.
            Recipe cloned = (Recipe)base.Clone();
            cloned.Ingredients = this.Ingredients.Select(x => (Ingredient)x.Clone()).ToList();
            cloned.RecipeLines = this.RecipeLines.Select(x => x.Clone()).ToList();
            return cloned;
        }
    }
}
