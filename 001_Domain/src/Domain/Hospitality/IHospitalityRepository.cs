/*
 * Read access to a store's hospitality setup: hosp types, the default type for a staff member, gui
 * and main statuses by set and number, restaurant menu types and standard texts. Most lookups are
 * scoped to a store id.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public interface IHospitalityRepository
    {
        string GetDefaultHospTypeIdByStaffAndStore(string staffId, string storeId);
        HospGuiStatus GetHospGuiStatus(string colorSetId, string guiStatusNo);
        HospMainStatus GetHospMainStatus(string actionSetId, string mainStatusNo);
        HospType GetHospTypeById(string hospitalityTypeId, string storeId);
        List<HospType> GetHospTypes(string storeId, string filterString);
        List<RestaurantMenuType> GetRestaurantMenuTypesByStoreId(string storeId);
        RestaurantMenuType GetRestaurantMenuTypeByIds(string storeId, string orderId);
        List<HospStandardText> GetStandardTexts();
    }
}
