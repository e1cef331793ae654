using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    /// <summary>
    /// A barcode of an item; its id is the barcode itself.
    /// </summary>
    public class Barcode : EntityBase
    {
        public Barcode()
        {
        }

        public Barcode(string barcode)
            : base(barcode)
        {
        }

        public string ItemId { get; set; }

        public string VariantId { get; set; }

        public string UnitOfMeasureId { get; set; }

        public string Description { get; set; }

        public bool Blocked { get; set; }
    }
}
