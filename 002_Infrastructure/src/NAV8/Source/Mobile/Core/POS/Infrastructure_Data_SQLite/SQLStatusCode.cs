namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite
{
    public enum SQLStatusCode
    {
        OK = 0,
        TerminalOrStoreError = 1,
        CustomerSearchError = 2,
        GetExceptionsError = 3,
        GetItemsError = 4,
        GetItemsByItemSearchError = 5,
        GetItemByBarcodeError = 6,
        GetPLUMenuItemsError = 7,
        GetTenderTypeError = 8,
        GetUserError = 9,
        LoginUserError = 10,
        GetItemByIdError = 11,
        GetUnitOfMeasureByIdError = 12,
        GetVariantsByItemIdError = 13,
        GetVariantByIdError = 14,
        SaveSettingsError = 15,
        GetItemPriceError = 16,
        GetTaxSetupError = 17,
        GenericError = 18,
        GetDefaultHospTypeIdError = 19,
        GetHospTypesError = 20,
        GetBarcodeMasks = 21, 
    }
}
