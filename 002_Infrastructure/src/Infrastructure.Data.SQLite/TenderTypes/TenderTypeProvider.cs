/*
 * Loads store-specific tender types from STORETENDERTYPE by id, by function, or by function plus
 * the foreign-currency flag. It also resolves a tender id from STORETENDERTYPECURRENCY by currency
 * code. Each lookup maps rows through one shared populator and keeps only the first match. When
 * usedTenderType is true, the populator records bare change and above-minimum tender ids. The
 * lookup then replaces each id with a full tender type fetched by id on the same connection, with
 * usedTenderType false, which stops the recursion after one level. A lookup with no match returns
 * an UnknownTenderType instead of null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes
{
    internal class TenderTypeProvider : DataProvider
    {
        //-- Contains code for StoreTenderType Table access and data manipulation.
        const string TableName = "STORETENDERTYPE";

        /// <summary>
        /// usedTenderType decides whether the two change-tender columns are read at all; when false
        /// the linked properties keep whatever the TenderType constructor gives them.
        /// </summary>
        private static TenderType TenderTypePopulator(IDataReader dr, bool usedTenderType)
        {

                var tenderType = new TenderType((string)dr["TENDERTYPEID"])
                {
                    Name = dr["NAME"].ToString(),
                    Function = (TenderTypeFunction)dr["FUNCTION"],
                    MinimumChangeAmount = Convert.ToDecimal(dr["MINIMUMCHANGEAMOUNT"]),
                    AllowVoiding = SqliteHelper.ToBool(dr["ALLOWVOIDING"]),
                    AllowOverTendering = SqliteHelper.ToBool(dr["ALLOWOVERTENDER"]),
                    MaximumOverTenderAmount =Convert.ToDecimal(dr["MAXIMUMOVERTENDERAMOUNT"]),
                    AllowUnderTendering = SqliteHelper.ToBool(dr["ALLOWUNDERTENDER"]),
                    ReturnAllowed = SqliteHelper.ToBool(dr["RETURNALLOWED"]),
                    ValidOnMobilePOS = SqliteHelper.ToBool(dr["VALIDONMOBILEPOS"]),
                    ForeignCurrency = SqliteHelper.ToBool(dr["FOREIGNCURRENCY"]),
                };

                if (usedTenderType)
                {
                    // Placeholders carrying only the id, built while the reader is open; Get
                    // replaces them with fully loaded tender types after GetList has finished
                    // reading.
                    tenderType.ChangeTenderType = new TenderType((string)dr["CHANGETENDERID"]);
                    tenderType.AboveMinimumChangeTenderType = new TenderType((string)dr["ABOVEMINIMUMTENDERID"]);
                }
                
                

            return tenderType;
        }

        #region Sql

        /// <summary>
        /// Looks up one tender by id within a store; with no match the returned UnknownTenderType
        /// carries the requested id.
        /// </summary>
        public TenderType Get(Connection connection, string tenderId, string storeId, bool usedTenderType = true)
        {
            using (var command = connection.CreateCommand("select * from STORETENDERTYPE where STOREID=@StoreId and TENDERTYPEID=@TenderTypeId"))
            {
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@StoreId", DbType.String) { Value = storeId });
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@TenderTypeId", DbType.String) { Value = tenderId });

                // The flag reaches the populator through GetList's extra parameter, so every row
                // in this query is mapped the same way.
                List<TenderType> tenderTypes = GetList<TenderType, bool>(connection, command, usedTenderType,
                                                            new DataConstructionPopulatorWithParam<TenderType, bool>(TenderTypePopulator));
                if (tenderTypes.Count > 0)
                {
                    if (usedTenderType)
                    {
                        // Nested calls pass false, so a change tender's own change tenders are not
                        // loaded; even a tender naming itself as change tender ends after one
                        // extra query. A linked id with no row becomes an UnknownTenderType.
                        tenderTypes[0].ChangeTenderType = Get(connection, tenderTypes[0].ChangeTenderType.Id, storeId, false);
                        tenderTypes[0].AboveMinimumChangeTenderType = Get(connection, tenderTypes[0].AboveMinimumChangeTenderType.Id, storeId, false);
                    }

                    return tenderTypes[0];
                }

                return new Domain.TenderTypes.SpecialCase.UnknownTenderType(tenderId);
            }
        }

        /// <summary>
        /// Takes the first tender of the given function in the store. The query has no ORDER BY, so
        /// when several rows share the function, SQLite decides which comes first.
        /// </summary>
        public TenderType Get(Connection connection, TenderTypeFunction function, string storeId, bool usedTenderType = true)
        {
            using (var command = connection.CreateCommand("select * from STORETENDERTYPE where STOREID=@StoreId and FUNCTION=@Function"))
            {
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@StoreId", DbType.String) { Value = storeId });
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@Function", DbType.Int32) { Value = (int) function });

                List<TenderType> tenderTypes = GetList<TenderType, bool>(connection, command, usedTenderType,
                                                            new DataConstructionPopulatorWithParam<TenderType, bool>(TenderTypePopulator));
                if (tenderTypes.Count > 0)
                {
                    if (usedTenderType)
                    {
                        tenderTypes[0].ChangeTenderType = Get(connection, tenderTypes[0].ChangeTenderType.Id, storeId, false);
                        tenderTypes[0].AboveMinimumChangeTenderType = Get(connection, tenderTypes[0].AboveMinimumChangeTenderType.Id, storeId, false);
                    }

                    return tenderTypes[0];
                }

                // Unlike the by-id lookup, the unknown result carries an empty id because no id
                // was requested.
                return new Domain.TenderTypes.SpecialCase.UnknownTenderType("");
            }
        }

        /// <summary>
        /// Narrows the function lookup by the foreign-currency flag, bound as a boolean parameter.
        /// </summary>
        public TenderType Get(Connection connection, TenderTypeFunction function, bool foreignCurrency, string storeId, bool usedTenderType = true)
        {
            using (var command = connection.CreateCommand("select * from STORETENDERTYPE where STOREID=@StoreId and FUNCTION=@Function and FOREIGNCURRENCY=@ForeignCurrency"))
            {
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@StoreId", DbType.String) { Value = storeId });
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@Function", DbType.Int32) { Value = (int)function });
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@ForeignCurrency", DbType.Boolean) { Value = foreignCurrency });

                List<TenderType> tenderTypes = GetList<TenderType, bool>(connection, command, usedTenderType,
                                                            new DataConstructionPopulatorWithParam<TenderType, bool>(TenderTypePopulator));

                if (tenderTypes.Count > 0)
                {
                    if (usedTenderType)
                    {
                        tenderTypes[0].ChangeTenderType = Get(connection, tenderTypes[0].ChangeTenderType.Id, storeId, false);
                        tenderTypes[0].AboveMinimumChangeTenderType = Get(connection, tenderTypes[0].AboveMinimumChangeTenderType.Id, storeId, false);
                    }

                    return tenderTypes[0];
                }

                return new Domain.TenderTypes.SpecialCase.UnknownTenderType("");
            }
        }

        public string GetTenderTypeIdByCurrencyCode(Connection connection, string currencyCode, string storeId)
        {
            // Only one column is selected, so ExecuteScalar returns the first row's value directly
            // without the populator.
            using (var command = connection.CreateCommand("select TENDERTYPEID From STORETENDERTYPECURRENCY where STOREID=@StoreId and CURRENCYCODE=@CurrencyCode"))
            {
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@StoreId", DbType.String) { Value = storeId });
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@CURRENCYCODE", DbType.String) { Value = currencyCode });
                

                var tenderTypeId = command.ExecuteScalar();

                // null means no row, and DBNull means a row whose TENDERTYPEID is null; both
                // become an empty string.
                if (tenderTypeId == null || tenderTypeId is DBNull)
                {
                    return string.Empty;
                }

                return (string)tenderTypeId;
            }
        }
        #endregion
    }
}
