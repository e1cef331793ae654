/*
 * A variant of an item, told apart by up to six dimension values kept as free text.
 */
using System.Linq;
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

        /// <summary>
        /// The variant's dimension values, as shown on a sale line.
        /// </summary>
        public override string ToString()
        {
            // Null and empty dimensions are skipped, so "Red", null, "XL" gives "Red XL" with
            // single spaces, and a variant with no dimensions set gives an empty string.
            return string.Join(" ", new[] { VariantDimension1, VariantDimension2, VariantDimension3, VariantDimension4, VariantDimension5, VariantDimension6 }
                .Where(dimension => !string.IsNullOrEmpty(dimension)));
        }
    }
}
