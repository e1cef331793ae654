/*
 * Looks up a store's tender types by id, or by function and a foreign-currency flag, and finds a
 * tender type id by currency code.
 */
namespace MelriVik.Mobile.POS.Core.Domain.TenderTypes
{
    public interface ITenderTypeRepository
    {
        TenderType GetTenderById(string tenderId, string storeId, bool usedTenderType = true);
        TenderType GetTenderType(TenderTypeFunction function, bool foreignCurrency, string storeId, bool usedTenderType = true);
        string GetTenderTypeIdByCurrencyCode(string currencyCode, string storeId);
    }
}
