using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Items
{
    public class Variant : EntityBase
    {
        public Variant(string id)
            : base(id)
        {
        }

        public string VariantDimension1 { get; set; }

        public string VariantDimension2 { get; set; }

        public string VariantDimension3 { get; set; }

        public string VariantDimension4 { get; set; }

        public string VariantDimension5 { get; set; }

        public string VariantDimension6 { get; set; }
    }
}
