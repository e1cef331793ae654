/*
 * Reads rows of the STORE table into Store objects, either one by ID or all of them as a list. The
 * populator fills the address block of the object the Store constructor creates. It resolves the
 * currency code through a separate CurrencyRepository call for each row, so loading all stores
 * runs one currency lookup per store in addition to the store query itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals
{
    internal class StoreProvider : DataProvider
    {
        //-- Contains code for Store Table access and data manipultion.

        const string TableName = "STORE";

        private static Store StorePopulator(IDataReader dr)
        {
            // Every column is cast straight to string, so a database null in any of them throws
            // InvalidCastException and aborts the whole read.
            return new Store((string)dr["ID"])
            {
                Name = (string)dr["NAME"],
                CultureName = (string)dr["CULTURENAME"],
                Currency = new CurrencyRepository().GetCurrency((string)dr["CURRENCY"]),
                TaxGroupId = (string)dr["TAXGROUP"],
                Address = {Address1=(string)dr["STREET"],                           
                           City=(string)dr["CITY"],
                           Country=(string)dr["COUNTRY"],     
                           PhoneNumber=(string) dr["PHONE"],
                           PostalCode=(string) dr["ZIPCODE"],
                           StateProvinceRegion = (string) dr["STATE"]}
            };
        }

        public Store Get(Connection connection, string storeId)
        {
            using (var command = connection.CreateCommand("select * from STORE where ID=@Id"))
            {
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@Id", DbType.String) { Value = storeId });
                List<Store> stores = GetList<Store>(connection, command,
                                               new DataConstructionPopulator<Store>(StorePopulator));

                // No matching row returns null; the repository and TerminalProvider map that to
                // UnknownStore.
                return stores.Count > 0 ? stores[0] : null;
            }
        }

        public List<Store> GetAll(Connection connection)
        {
            using (var command = connection.CreateCommand("select * from STORE"))
            {
                return GetList<Store>(connection, command,
                                               new DataConstructionPopulator<Store>(StorePopulator));
            }
        }
    }
}
