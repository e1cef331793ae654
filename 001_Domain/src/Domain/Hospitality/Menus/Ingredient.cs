namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// An ingredient of a recipe; unlike other modifiers it changes the price only when it is left
    /// out.
    /// </summary>
    public class Ingredient : Modifier
    {
        public Item Item { get; set; }
        public string Uom { get; set; }
        public decimal PriceReduction { get; set; }
        public bool PriceReductionOnExclusion { get; set; }

        public Ingredient(string id)
            : base(id)
        {
            Uom = string.Empty;
        }

        /// <summary>
        /// Same test as Active: true when the chosen quantity differs from the one the recipe
        /// gives.
        /// </summary>
        public bool QuantityChanged
        {
            get { return Active; }
        }

        /// <summary>
        /// An ingredient left out of the recipe takes its price reduction off the price, when it has one.
        /// </summary>
        public override decimal PriceAdjustment
        {
            get
            {
                // Example: PriceReduction 0.50, OriginalQty 1, Qty 0 gives -0.50. Raising Qty
                // above OriginalQty adds nothing, since the base formula is not used.
                if (PriceReductionOnExclusion && Qty == 0 && OriginalQty != 0)
                {
                    return -PriceReduction;
                }

                return 0;
            }
        }
    }
}
