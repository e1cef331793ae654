/*
 * Exposes the tender type lookups to the domain. Each call opens its own Connection, passes it to
 * a new TenderTypeProvider and disposes it once the result returns. Any failure, including one in
 * the nested change-tender lookups, is rethrown as POSSQLException with GetTenderTypeError, so
 * callers see one exception type from all four methods. Not-found cases are not errors: they come
 * back as an UnknownTenderType or an empty id string.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes
{
    public class TenderTypeRepository : ITenderTypeRepository
    {

        /// <summary>
        /// usedTenderType defaults to true, so by default the change and above-minimum tenders are
        /// loaded too, costing up to two extra queries.
        /// </summary>
        public TenderType GetTenderById(string tenderId, string storeId, bool usedTenderType = true)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new TenderTypeProvider();

                    return provider.Get(connection, tenderId, storeId, usedTenderType);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetTenderTypeError, ex);
            }
        }

        public TenderType GetTenderType(TenderTypeFunction function, string storeId, bool usedTenderType = true)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new TenderTypeProvider();
                    return provider.Get(connection, function, storeId, usedTenderType);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetTenderTypeError, ex);
            }
        }

        public TenderType GetTenderType(TenderTypeFunction function, bool foreignCurrency, string storeId, bool usedTenderType = true)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new TenderTypeProvider();
                    return provider.Get(connection, function, foreignCurrency, storeId, usedTenderType);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetTenderTypeError, ex);
            }
        }


        public string GetTenderTypeIdByCurrencyCode(string currencyCode, string storeId)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new TenderTypeProvider();
                    // An empty string means the store has no tender mapped to that currency code.
                    return provider.GetTenderTypeIdByCurrencyCode(connection, currencyCode, storeId);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.GetTenderTypeError, ex);
            }
        }

    }
}
