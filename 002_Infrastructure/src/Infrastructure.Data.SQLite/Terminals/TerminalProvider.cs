/*
 * Loads terminal rows from the TERMINAL table and counts them. Get maps the first row matching the
 * ID into a Terminal whose Store at first holds only the store id. It then replaces that Store, on
 * the same connection, with the full store from StoreProvider. If the id is empty or no store row
 * exists, it uses an UnknownStore instead. A missing terminal returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Terminals.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals
{
    internal class TerminalProvider : DataProvider
    {
        //-- Contains code for Terminal Table access and data manipulation.

        const string TableName = "TERMINAL";

        /// <summary>
        /// Text columns are cast to string and so throw on a database null; integer columns are
        /// read through GetInt32 with an ordinal lookup.
        /// </summary>
        private static Terminal TerminalPopulator(IDataReader dr)
        {
            return new Terminal((string)dr["ID"])
            {
                Description = (string)dr["NAME"],
                Store = new Store((string)dr["STOREID"]),
                Licence = (string)dr["LICENSE"],
                TerminalType = dr.GetInt32(dr.GetOrdinal("TERMINALTYPE")),
                HospTypeFilter = (string)dr["HOSPTYPEFILTER"],
                DefaultHospType = (string)dr["DEFAULTHOSPTYPE"],
                AutoLogOffAfterMin = dr.GetInt32(dr.GetOrdinal("AUTOLOGOFFAFTERMIN"))
            };
        }

        /// <summary>
        /// Delegates to the base class Count with this table's name and returns its long result.
        /// </summary>
        public long Count(Connection connection)
        {
            return Count(connection, TableName);
        }

        public Terminal Get(Connection connection, string terminalId)
        {
            using (var command = connection.CreateCommand("select * from TERMINAL where ID=@Id"))
            {
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@Id", DbType.String) { Value = terminalId });
                List<Terminal> terminals = GetList<Terminal>(connection, command,
                                                             new DataConstructionPopulator<Terminal>(TerminalPopulator));

                if (terminals.Count > 0)
                {
                    // A null or empty STOREID skips the store query altogether.
                    if (String.IsNullOrEmpty(terminals[0].Store.Id))
                        terminals[0].Store = new UnknownStore();
                    else
                    {
                        var storeProvider = new StoreProvider();
                        terminals[0].Store = storeProvider.Get(connection, terminals[0].Store.Id) ?? new UnknownStore();
                    }
                    return terminals[0];
                }
                
                // null tells the repository no terminal exists, and the repository substitutes an
                // UnknownTerminal.
                return null;
        }
    }
    }
}
