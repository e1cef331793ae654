/*
 * The error codes the UI turns into messages, naming what failed.
 */
namespace MelriVik.Mobile.POS.Core.Domain.DTO
{
    /// <summary>
    /// What failed, for the message the UI shows.
    /// </summary>
    public enum UIErrorMsgCode
    {
        /// <summary>
        /// Members take implicit values in declaration order, so inserting or reordering one
        /// changes the number of every later member, and CalculateTransaction, at 0, is the value
        /// of an unset code.
        /// </summary>
        CalculateTransaction,
        CouponCannotGetOffers,
        EmailReceipt,
        ERROR_CONTACT_CREATE,
        ERROR_CONTACTSEARCH,
        ERROR_GET_LOYALTY_CONTACT,
        ERROR_REGISTRATION,
        ErrorGetPrice,
        ErrorGetVendor,
        GetCustomerOrder,
        GetLatestTransactions,
        GetSuspendedTransaction,
        GetTransaction,
        GetTransactions,
        InventoryError,
        ItemblockedForSale,
        ItemHasVariantRegistration,
        ItemNotFound,
        ItemQuantityZero,
        NoDataFromUI,
        NoDataInRequest,
        NotConnected,
        NotConnectedToTheNetwork,
        NotDataInModel,
        POSServerError,
        PostRetailTransaction,
        PrintReceipt,
        PrintSettlement,
        QuantityNotAvailable,
        RequestError,
        ResultError,
        ResultNoData,
        SalesErrorItemNotFound,
        SaveHospTransaction,
        SearchFailed,
        ServerNoApiResponse,
        SplitPayHospTransaction,
        SuspendTransaction,
        UnsupportedTransaction
    }
}
