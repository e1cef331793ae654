/*
 * One item line of a transaction as carried between storage and the domain: the item, barcode,
 * variant and unit, quantity and prices, manual overrides, void and return flags, seat,
 * hospitality fields, and the discounts, modifiers, free texts and deals attached to it.
 */
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class ItemLineDTO
    {
        public int LineNumber { get; set; }
        public string ItemId { get; set; }
        public string BarcodeId { get; set; }
        public string VariantId { get; set; }
        public string UomId { get; set; }
        /// <summary>
        /// Qty, prices and amounts are decimal, so no rounding happens in this type.
        /// </summary>
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public decimal NetPrice { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// The three Manual fields hold overrides entered on the line, kept apart from Price and
        /// the discount list.
        /// </summary>
        public decimal ManualPrice { get; set; }
        public decimal ManualDiscountAmount { get; set; }
        public decimal ManualDiscountPercentage { get; set; }
        public bool Voided { get; set; }
        public bool IsReturnLine { get; set; }
        public string SeatId { get; set; }
        /// <summary>
        /// IsADeal is a separate flag from DealLineDTOs; nothing here keeps them in step.
        /// </summary>
        public bool IsADeal { get; set; }
        public string ExternalIdRO { get; set; }
        public string KitchenRoutingRO { get; set; }
        public string LineKitchenStatusRO { get; set; }
        public string LineKitchenStatusCodeRO { get; set; }
        public string ItemDescriptionRO { get; set; }
        public string MenuTypeId { get; set; }
        public string MenuTypeCode { get; set; }

        /// <summary>
        /// Each list starts empty through its initializer, so it is null only if a caller sets it
        /// to null.
        /// </summary>
        public List<DiscountLineDTO> Discounts { get; set; } = new List<DiscountLineDTO>();
        public List<ModifierDTO> ModifierDTOs { get; set; } = new List<ModifierDTO>();
        public List<TextModifierDTO> TextModifierDTOs { get; set; } = new List<TextModifierDTO>();
        /// <summary>
        /// FreeTextDTOs uses the same type as TextModifierDTOs; which list an entry sits in is what
        /// separates the two.
        /// </summary>
        public List<TextModifierDTO> FreeTextDTOs { get; set; } = new List<TextModifierDTO>();
        public List<DealLineDTO> DealLineDTOs { get; set; } = new List<DealLineDTO>();
    }
}
