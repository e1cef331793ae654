using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Images;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// A node of a menu: a group of nodes (<see cref="MenuGroupNode"/>) or an item (<see cref="MenuItemNode"/>).
    /// </summary>
    public abstract class MenuNode : EntityBase
    {
        public string Description { get; set; }
        public ImageView Image { get; set; }

        protected MenuNode(string id)
            : base(id)
        {
            Description = string.Empty;
        }

        /// <summary>
        /// Each subclass returns the item with the given id within its part of the tree, or null.
        /// </summary>
        internal abstract HospItem GetHospItem(string id);
    }
}
