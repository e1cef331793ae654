using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// A unit of measure an item can be sold in; its id is the unit of measure's code.
    /// </summary>
    public class ItemUnitOfMeasure : EntityBase
    {
        public ItemUnitOfMeasure(string code)
            : base(code)
        {
        }

        public string ItemId { get; set; }

        public decimal QtyPerUnitOfMeasure { get; set; }

        public bool CountAsOne { get; set; }

        public int UomOrder { get; set; }

        public bool Selection { get; set; }
    }
}
