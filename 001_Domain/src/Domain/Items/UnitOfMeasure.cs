/*
 * A unit of measure keyed by its id, with long and short descriptions and a count of decimals.
 */
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public class UnitOfMeasure : EntityBase
    {
        public UnitOfMeasure(string id)
            : base(id)
        {
        }

        public string Description { get; set; }

        public string ShortDescription { get; set; }

        public int NumberOfDecimals { get; set; }
    }
}
