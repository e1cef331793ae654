/*
 * One sale line of a journal transaction: item, variant and unit with their descriptions,
 * quantity, and net, discount and tax amounts.
 */
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class JournalTransactionSaleLine
    {
        public string ItemId { get; set; }
        public string ItemDescription { get; set; }
        public string VariantId { get; set; }
        public string VariantDescription { get; set; }
        public string Uom { get; set; }
        public string UomDescription { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Amounts are Money while Quantity stays a plain decimal.
        /// </summary>
        public Money NetAmount { get; set; }
        public Money DiscountAmount { get; set; }
        public Money TAXAmount { get; set; }
    }
}
