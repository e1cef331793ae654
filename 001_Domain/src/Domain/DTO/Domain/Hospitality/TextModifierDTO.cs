/*
 * A text modifier on a line, also used for free text, with its external and kitchen status fields.
 */
namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality
{
    public class TextModifierDTO
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public decimal Qty { get; set; }
        /// <summary>
        /// ItemLineDTO keeps items of this type in both TextModifierDTOs and FreeTextDTOs.
        /// </summary>
        public bool IsFreeText { get; set; }
        public string ExternalIdRO { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }
    }
}
