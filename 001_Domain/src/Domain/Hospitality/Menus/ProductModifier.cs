/*
 * A modifier tied to an Item, with a required-selection flag and a unit of measure that starts as
 * an empty string rather than null.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class ProductModifier : Modifier
    {
        public Item Item { get; set; }
        public bool RequiredSelection { get; set; }
        public string Uom { get; set; }

        public ProductModifier(string id)
            : base(id)
        {
            Uom = string.Empty;
        }
    }
}
