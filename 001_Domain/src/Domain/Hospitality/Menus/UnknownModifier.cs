/*
 * A modifier the menu does not know, built either from a back office ModifierDTO or from the same
 * values passed one by one. It keeps the item id and sets description, price and original quantity
 * directly on the base Modifier.
 */
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// A modifier the back office holds on a line but the menu does not know.
    /// </summary>
    public class UnknownModifier : Modifier
    {
        public string ItemId { get; private set; }

        public UnknownModifier(string id, string itemId, string description, decimal price, decimal qty, string externalIdRO, string externalLineNumberRO, string kitchenStatusRO, string kitchenStatusCodeRO)
            : base(id)
        {
            ItemId = itemId;
            Description = description;
            Price = price;
            // OriginalQty is set before SyncWithDTO. That call then receives the same quantity
            // together with the external and kitchen fields.
            OriginalQty = qty;
            SyncWithDTO(qty, externalIdRO, externalLineNumberRO, kitchenStatusRO, kitchenStatusCodeRO);
        }

        public UnknownModifier(ModifierDTO dto)
            : this(dto.Id, dto.ItemId, dto.Description, dto.Price, dto.Qty, dto.ExternalIdRO, dto.ExternalLineNumberRO, dto.KitchenStatusRO, dto.KitchenStatusCodeRO)
        {
        }

        public new UnknownModifier Clone()
        {
            // This new Clone only narrows the return type. The copying itself is done by the base
            // Modifier's Clone.
            return (UnknownModifier)base.Clone();
        }
    }
}
