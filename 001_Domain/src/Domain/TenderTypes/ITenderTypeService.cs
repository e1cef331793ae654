/*
 * Looks up a store's tender types by id, by name or by currency code.
 */
namespace MelriVik.Mobile.POS.Core.Domain.TenderTypes
{
    public interface ITenderTypeService
    {
        TenderType GetTenderById(string tenderId, string storeId);
        TenderType GetTenderTypeByName(TenderTypeName name, string storeId);
        TenderType GetTenderTypeByCurrencyCode(string currencyCode, string storeId);
    }
}
