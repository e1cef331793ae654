/*
 * An item entity, keyed through EntityBase, with a description, a Money price and a unit of
 * measure.
 */
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// Something that can be sold.
    /// </summary>
    public class Item : EntityBase
    {
        /// <summary>
        /// The parameterless constructor leaves the id to EntityBase's own default.
        /// </summary>
        public Item()
        {
        }

        public Item(string id)
            : base(id)
        {
        }

        public string Description { get; set; }

        public Money Price { get; set; }

        public UnitOfMeasure UnitOfMeasure { get; set; }
    }
}
