/*
 * A menu group node holds child nodes, along with its display order, validity times and price
 * group. Item lookup goes through the menu's shared search, recursing into nested groups.
 */
using System;
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class MenuGroupNode : MenuNode
    {
        public int DisplayOrder { get; set; }
        public DateTime ValidationStartTime { get; set; }
        public DateTime ValidationEndTime { get; set; }
        public bool ValidationTimeWithinBounds { get; set; }
        public bool ValidationEndTimeAfterMidnight { get; set; }
        public string PriceGroup { get; set; }
        public List<MenuNode> MenuNodes { get; set; }

        public MenuGroupNode(string id)
            : base(id)
        {
            PriceGroup = string.Empty;
            MenuNodes = new List<MenuNode>();
        }

        internal override HospItem GetHospItem(string id)
        {
            // Children are searched in list order, and the first match found in any depth wins.
            return Menu.GetHospItem(MenuNodes, id);
        }
    }
}
