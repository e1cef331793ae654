using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// The menus of the store, as the back office sends them to the mobile POS.
    /// </summary>
    public class MobileMenu
    {
        public List<Menu> Menus { get; set; }

        /// <summary>
        /// Menus starts empty rather than null.
        /// </summary>
        public MobileMenu()
        {
            Menus = new List<Menu>();
        }
    }
}
