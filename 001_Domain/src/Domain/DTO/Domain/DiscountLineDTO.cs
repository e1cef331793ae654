/*
 * One discount on a transaction line, with its description, amount, percent and kind.
 */
namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class DiscountLineDTO
    {
        /// <summary>
        /// Members take implicit values in declaration order, so NotSet is 0 and is what an unset
        /// DiscountType holds.
        /// </summary>
        public enum DiscType
        {
            NotSet,
            Total,
            Line,
            Auto,
            Unknown,
            Discount,
            GroupDiscount,
            LineDiscount,
            TotalDiscount,
            PriceGroup
        }

        public string Description { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPercent { get; set; }
        public DiscType DiscountType { get; set; }
    }
}
