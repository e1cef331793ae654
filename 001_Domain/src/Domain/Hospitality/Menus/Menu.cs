/*
 * A menu holds a tree of nodes: groups that nest further nodes and leaves that hold one HospItem.
 * Item lookup walks the tree depth-first in list order and stops at the first node that returns an
 * item. The validity times and order sequence number are carried as data and are not used here.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    public class Menu : EntityBase
    {
        public string Description { get; set; }
        public string ValidDescription { get; set; }
        public bool DefaultMenu { get; set; }
        public DateTime ValidationStartTime { get; set; }
        public DateTime ValidationEndTime { get; set; }
        public bool ValidationTimeWithinBounds { get; set; }
        public bool ValidationEndTimeAfterMidnight { get; set; }
        public int OrderSequenceNumber { get; set; }
        public List<MenuNode> MenuNodes { get; set; }

        public Menu(string id)
            : base(id)
        {
            Description = string.Empty;
            ValidDescription = string.Empty;
            MenuNodes = new List<MenuNode>();
        }

        /// <summary>
        /// Returns the item with the given id found anywhere in the menu's nodes, or null
        /// </summary>
        public HospItem GetHospItem(string id)
        {
            // Search starts at the top-level nodes; null when no node in the tree holds the id.
            return GetHospItem(MenuNodes, id);
        }

        /// <summary>
        /// Shared with MenuGroupNode, which calls it on its own children; this is how the search
        /// reaches nested groups.
        /// </summary>
        internal static HospItem GetHospItem(List<MenuNode> menuNodes, string id)
        {
            foreach (var menuNode in menuNodes)
            {
                // A group node searches its whole subtree before later siblings are tried. So if a
                // group and a later top-level node both hold id A, the group's item is returned.
                var hospItem = menuNode.GetHospItem(id);
                if (hospItem != null)
                {
                    return hospItem;
                }
            }

            return null;
        }
    }
}
