/*
 * One income or expense line: its account, amount, the tender line it refers to, and whether it is
 * voided.
 */
namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class IncomeExpenseLineDTO
    {
        public int lineNo { get; set; }
        public string accountNo { get; set; }
        public decimal amount { get; set; }
        public string tenderLineReference { get; set; }
        public bool voided { get; set; }
    }
}
