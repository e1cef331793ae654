using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// A choice made on a hospitality item (modifier, text modifier, ingredient), with the quantity the menu
    /// gives it (OriginalQty) and the quantity chosen (Qty).
    /// </summary>
    public abstract class Modifier : EntityBase
    {
        public string Description { get; set; }
        public decimal Price { get; set; }
        public decimal Qty { get; set; }
        public decimal MinQty { get; set; }
        public decimal MaxQty { get; set; }
        public decimal OriginalQty { get; set; }

        public string ExternalIdRO { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }

        protected Modifier(string id)
            : base(id)
        {
            Description = string.Empty;
            ExternalIdRO = string.Empty;
            ExternalLineNumberRO = string.Empty;
            KitchenStatusRO = string.Empty;
            KitchenStatusCodeRO = string.Empty;
        }

        /// <summary>
        /// True when the chosen quantity differs from the one the menu gives.
        /// </summary>
        public bool Active
        {
            get { return Qty != OriginalQty; }
        }

        /// <summary>
        /// What the choice adds to (or takes from) the price of the item.
        /// </summary>
        public virtual decimal PriceAdjustment
        {
            // Example: Price 0.80, OriginalQty 1, Qty 3 gives 1.60; Qty 0 gives -0.80, so removing
            // a default choice lowers the price.
            get { return Price * (Qty - OriginalQty); }
        }

        /// <summary>
        /// True when the kitchen status asks for it, or when no status has been received yet and
        /// the choice was changed or already has an external line number.
        /// </summary>
        public bool ShouldPromptSendToKitchen
        {
            get
            {
                if (KitchenStatus.ShouldPromptSendToKitchen(KitchenStatusRO))
                    return true;

                if (KitchenStatusRO == "")
                    if (Active || ExternalLineNumberRO != "")
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Shallow copy: reference fields of subclasses, such as Item, stay shared with the
        /// original.
        /// </summary>
        public Modifier Clone()
        {
            return (Modifier)this.MemberwiseClone();
        }

        public void SyncWithDTO(ModifierDTO dto)
        {
            SyncWithDTO(dto.Qty, dto.ExternalIdRO, dto.ExternalLineNumberRO, dto.KitchenStatusRO, dto.KitchenStatusCodeRO);
        }

        /// <summary>
        /// Leaves OriginalQty alone, so Active then compares the received quantity with the one the
        /// menu gives.
        /// </summary>
        protected void SyncWithDTO(decimal qty, string externalIdRO, string externalLineNumberRO, string kitchenStatusRO, string kitchenStatusCodeRO)
        {
            Qty = qty;
            ExternalIdRO = externalIdRO;
            ExternalLineNumberRO = externalLineNumberRO;
            KitchenStatusRO = kitchenStatusRO;
            KitchenStatusCodeRO = kitchenStatusCodeRO;
        }

        /// <summary>
        /// True when every modifier of the first list has one with the same id and quantity in the second.
        /// </summary>
        internal static bool SameSelection(IEnumerable<Modifier> modifiers, IEnumerable<Modifier> otherModifiers)
        {
            // Listed once so the second sequence is enumerated only once. The test is one-sided:
            // extra modifiers in the second list do not make it false, and an empty first list
            // gives true.
            var others = otherModifiers.ToList();
            return modifiers.All(x => others.Any(o => o.Id == x.Id && o.Qty == x.Qty));
        }
    }
}
