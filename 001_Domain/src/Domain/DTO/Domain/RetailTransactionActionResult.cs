/*
 * Pairs the retail transaction an action returned with any warning it raised.
 */
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class RetailTransactionActionResult
    {
        public RetailTransaction Transaction { get; set; }
        public WarningMessage WarningMessage { get; set; }
    }
}
