/*
 * A leaf node holding one HospItem, returned only on an exact id match.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class MenuItemNode : MenuNode
    {
        public HospItem HospItem { get; set; }

        public MenuItemNode(string id)
            : base(id)
        {
        }

        internal override HospItem GetHospItem(string id)
        {
            // A node without an item never matches.
            if (HospItem != null && HospItem.Id == id)
            {
                return HospItem;
            }

            return null;
        }
    }
}
