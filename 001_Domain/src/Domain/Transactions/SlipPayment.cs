namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// A signed payment slip sent to the back office with a transaction.
    /// </summary>
    public class SlipPayment
    {
        public SlipPayment()
        {
        }

        public decimal Amount { get; set; }
        public string EFTAuthCode { get; set; }
        public string EFTCardName { get; set; }
        public string EFTCardNumber { get; set; }
        public string EFTMessage { get; set; }
        public string Image { get; set; }
    }
}
