/*
 * Repeats two Utils.BroadcastUtils action names as constants, fixed into each using assembly at
 * build.
 */
namespace Presentation.Utils
{
    public static class Constants
    {
        public const string IntentActionTransactionUpdated = Utils.BroadcastUtils.TransactionUpdated;
        public const string IntentActionRetailItemAddedToTransaction = Utils.BroadcastUtils.RetailItemAddedToTransaction;
    }
}
