/*
 * One item inside a deal, with its quantity, prices, discount, net and tax amounts, external and
 * kitchen status fields, and its own modifiers and text modifiers.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality
{
    public class DealLineItemDTO
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public string Description { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public decimal NetPrice { get; set; }
        public decimal PriceAdjustment { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// The four RO fields carry an external id, an external line number and a kitchen status
        /// with its code.
        /// </summary>
        public string ExternalIdRO { get; set; }
        public string ExternalLineNoRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }
        public List<ModifierDTO> ModifierDTOs { get; set; }
        public List<TextModifierDTO> TextModifierDTOs { get; set; }

        /// <summary>
        /// Both modifier lists start empty, so callers can add to them without a null check.
        /// </summary>
        public DealLineItemDTO()
        {
            ModifierDTOs = new List<ModifierDTO>();
            TextModifierDTOs = new List<TextModifierDTO>();
        }
    }
}
