/*
 * Pairs the hospitality transaction an action returned with any warning it raised.
 */
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class HospTransactionActionResult
    {
        public HospTransaction Transaction { get; set; }
        public WarningMessage WarningMessage { get; set; }
    }
}
