/*
 * One modifier on a line or deal, with its item, quantity, prices and amounts, two flags for
 * ingredients, and its external and kitchen status fields.
 */
namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality
{
    public class ModifierDTO
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public string Description { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public decimal NetPrice { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal TaxAmount { get; set; }
        /// <summary>
        /// IsIngredient and PriceReductionOnExclusion are plain flags; nothing in this type links
        /// them to the price fields.
        /// </summary>
        public bool IsIngredient { get; set; }
        public bool PriceReductionOnExclusion { get; set; }
        public string ExternalIdRO { get; set; }
        public string ExternalLineNumberRO { get; set; }
        public string KitchenStatusRO { get; set; }
        public string KitchenStatusCodeRO { get; set; }
    }
}
