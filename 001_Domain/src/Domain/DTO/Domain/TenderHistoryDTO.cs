/*
 * Pairs a tender line with the id of its transaction.
 */
using MelriVik.Mobile.POS.Core.Domain.Transactions;

namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class TenderHistoryDTO
    {
        public string TransactionId { get; set; }
        public TenderLine TenderLine { get; set; }
    }
}
