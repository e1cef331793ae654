/*
 * Reads and writes key/value rows of the SYSTEMSETTINGS table through the DataProvider base
 * helpers, using a connection supplied by the caller. Get runs a parameterised select by ID, maps
 * rows with a static populator and keeps the first. Save builds an insert-or-replace statement
 * from the setting's ID and value and hands it to the base Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.SystemSettings;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings
{
    internal class SystemSettingsProvider : DataProvider
    {
        //-- Contains code for SystemSettings Table access and data manipulation.

        const string TableName = "SYSTEMSETTINGS";

        /// <summary>
        /// Both columns are cast straight to string, so a database null in ID or VALUE throws
        /// InvalidCastException instead of yielding an empty value.
        /// </summary>
        private static SystemSetting SystemSettingsPopulator(IDataReader dr)
        {
            return new SystemSetting((string) dr["ID"])
                       {
                           Value = (string) dr["VALUE"]
                       };
        }

        public SystemSetting Get(Connection connection, string id)
        {
            using (var command = connection.CreateCommand("select * from SYSTEMSETTINGS where ID=@ID"))
            {
                command.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@ID", DbType.String) { Value = id });
                List<SystemSetting> settings = GetList<SystemSetting>(connection, command,
                                               new DataConstructionPopulator<SystemSetting>(SystemSettingsPopulator));

                // Only the first matching row is used; no match yields null, which the repository
                // turns into an empty string.
                return settings.Count > 0 ? settings[0] : null;
            }
        }

        public void Save(Connection connection, SystemSetting setting)
        {
            Statement statement = new Statement(TableName, Statement.StatementType.InsertOrReplace);
            // These field names must match the column names the populator reads, or a saved value
            // could not be read back.
            statement.AddField(FieldNames.Id, setting.Id);
            statement.AddField(FieldNames.Value, setting.Value);            
            Save(connection, statement);
        }


        internal static class FieldNames
        {
            public const string Id = "ID";
            public const string Value = "VALUE";            
        }
    }
}
