/*
 * A deal modifier points to the Item it offers and may require a selection. GroupIdRO starts
 * empty, not null.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class DealModifier : Modifier
    {
        public Item Item { get; set; }
        public bool RequiredSelection { get; set; }
        public string GroupIdRO { get; set; }

        public DealModifier(string id)
            : base(id)
        {
            GroupIdRO = string.Empty;
        }
    }
}
