namespace MelriVik.Mobile.POS.Core.Domain.Utils
{
    /// <summary>
    /// Features of the mobile POS that are switched on.
    /// </summary>
    public static class MPOSFeatures
    {
        /// <summary>
        /// Receipts can be e-mailed to the customer or loyalty contact of a posted sale.
        /// </summary>
        public static bool EmailReceipt { get; } = true;

        /// <summary>
        /// The payment (card) receipt copies are printed together with the sale's receipt.
        /// </summary>
        public static bool PrintPaymentReceiptsWithRetailTransactionReceipt { get; } = true;
    }
}
