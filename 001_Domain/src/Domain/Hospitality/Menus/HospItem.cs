/*
 * Subclasses supply ModifierGroups, and Modifiers flattens them into one sequence. Prices,
 * send-to-kitchen checks, min-selection fill-up and selection comparison all work from that
 * sequence. Modifier lines from the back office are matched by id to known modifiers and update
 * them. Lines that match none are kept in the unknown lists, which count only in the unsent check
 * and in Clone.
 */
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Images;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus
{
    /// <summary>
    /// An item sold from a hospitality menu (product, recipe, deal). Its price is UnitPrice plus what its
    /// modifiers add or take off.
    /// </summary>
    public class HospItem : Items.Item
    {
        public string Detail { get; set; }
        public List<ImageView> Images { get; set; }
        public decimal UnitPrice { get; set; }
        public int DefaultMenuType { get; set; }
        public RestaurantMenuType MenuType { get; set; }
        public string MenuId { get; set; }

        public List<UnknownModifier> UnknownModifiers { get; private set; }
        public List<UnknownTextModifier> UnknownTextModifiers { get; private set; }

        public HospItem()
            : this(null)
        {
        }

        public HospItem(string id)
            : base(id)
        {
            Description = string.Empty;
            Detail = string.Empty;
            Images = new List<ImageView>();
            // Price starts as a fresh Money, so GetFullPrice and Clone can read its currency and
            // value without a null check.
            Price = new Money();
            MenuId = string.Empty;
            UnknownModifiers = new List<UnknownModifier>();
            UnknownTextModifiers = new List<UnknownTextModifier>();
        }

        internal virtual IEnumerable<ModifierGroup> ModifierGroups
        {
            // The base item has no groups, so Modifiers is empty and FullPrice equals UnitPrice.
            // Product overrides this.
            get { return Enumerable.Empty<ModifierGroup>(); }
        }

        internal virtual IEnumerable<Modifier> Modifiers
        {
            get { return ModifierGroups.SelectMany(x => x.Modifiers); }
        }

        public virtual decimal FullPrice
        {
            // Only known modifiers count. Example: UnitPrice 10 plus a modifier with Price 1.5,
            // Qty 2 and OriginalQty 0 (+3) plus an excluded ingredient with reduction 0.5 (−0.5)
            // gives 12.5.
            get { return UnitPrice + Modifiers.Sum(x => x.PriceAdjustment); }
        }

        public virtual Money GetFullPrice()
        {
            return new Money(FullPrice, Price.Currency);
        }

        public virtual HospItem Clone()
        {
            // MemberwiseClone shares reference fields. Price, the image list and the unknown
            // modifier lists are replaced, so the clone can change them alone. The ImageView
            // objects and MenuType stay shared.
            HospItem cloned = (HospItem)this.MemberwiseClone();
            cloned.Price = new Money(Price.Value, Price.Currency);
            cloned.Images = new List<ImageView>(Images);
            cloned.UnknownModifiers = UnknownModifiers.Select(x => x.Clone()).ToList();
            cloned.UnknownTextModifiers = UnknownTextModifiers.Select(x => x.Clone()).ToList();
            return cloned;
        }

        public virtual bool AnyModifiers
        {
            get { return Modifiers.Any(); }
        }

        public virtual bool AnyRequiredModifiers
        {
            get { return ModifierGroups.Any(x => x.RequiredSelection); }
        }

        public virtual bool AllRequiredModifiers
        {
            // All returns true for an item with no modifier groups.
            get { return ModifierGroups.All(x => x.RequiredSelection); }
        }

        public virtual bool AnyUnsentModifiers
        {
            get
            {
                // Unknown modifiers and text modifiers come from back-office lines the menu does
                // not know; they still count here so nothing sent earlier is missed.
                return Modifiers.Concat(UnknownModifiers).Concat(UnknownTextModifiers).Any(x => x.ShouldPromptSendToKitchen);
            }
        }

        /// <summary>
        /// When modifiers no longer satisfy the MinSelection of their group (can happen on loading or editing)
        /// this sets the qty's
        /// </summary>
        public virtual void SatisfyModifierGroupsMinSelectionRestrictions()
        {
            foreach (var modifierGroup in ModifierGroups)
            {
                modifierGroup.SatisfyMinSelectionRestriction();
            }
        }

        /// <summary>
        /// Takes quantity and kitchen fields of a modifier line the back office holds; a line the item does not
        /// know becomes an unknown modifier.
        /// </summary>
        public void SyncWithModifierDTO(ModifierDTO dto)
        {
            // Text modifiers are excluded here, so a text modifier with the same id is never
            // updated from a plain modifier line.
            var modifier = Modifiers.FirstOrDefault(x => !(x is TextModifier) && x.Id == dto.Id);

            if (modifier != null)
            {
                modifier.SyncWithDTO(dto);
                return;
            }

            UnknownModifiers.Add(new UnknownModifier(dto));
        }

        public void SyncWithTextModifierDTO(TextModifierDTO dto)
        {
            var textModifier = Modifiers.OfType<TextModifier>().FirstOrDefault(x => x.Id == dto.Id);

            if (textModifier != null)
            {
                textModifier.SyncWithDTO(dto);
                return;
            }

            UnknownTextModifiers.Add(new UnknownTextModifier(dto));
        }

        internal bool SameModifierSelection(HospItem hospItem)
        {
            // One-directional: every modifier of this item must have one with the same id and Qty
            // in the other item.
            return hospItem != null && this.Id == hospItem.Id && Modifier.SameSelection(this.Modifiers, hospItem.Modifiers);
        }
    }
}
