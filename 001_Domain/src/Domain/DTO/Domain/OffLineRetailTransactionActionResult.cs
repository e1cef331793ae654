/*
 * The result of an offline retail transaction action: id, transaction number and any warning.
 */
namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    public class OffLineRetailTransactionActionResult
    {
        public string ID { get; set; }
        public string TransactionNumber { get; set; }
        public WarningMessage WarningMessage { get; set; }
    }
}
