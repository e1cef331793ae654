/*
 * Defines row-mapping delegate shapes and shared helpers for the app's SQLite database. The
 * helpers locate the database file, open connections and turn loosely typed column values into
 * booleans, strings and integers. Repositories open a connection with DatabaseConnection and hand
 * it back to CloseDBConnection when done.
 */
using MelriVik.Mobile.POS.Core.Domain;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// Signatures for functions that build an object from the reader's current row, optionally with
    /// an extra argument, or fill an existing item from it.
    /// </summary>
    public delegate T DataConstructionPopulatorWithParam<T, B>(System.Data.IDataReader dr, B param);
    public delegate T DataConstructionPopulator<T>(System.Data.IDataReader dr);
    public delegate void DataPopulator<T>(System.Data.IDataReader dr, T item);
}

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// Opens connections to the app's database file and converts the values read from it.
    /// </summary>
    public static class SqliteHelper
    {
        public const string DatabaseFileName = "MPOS.db3";

        public static string DatabasePath()
        {
            // The file sits in the user's Personal folder; SpecialFolderOption.Create makes that
            // folder if it does not exist yet.
            return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create), DatabaseFileName);
        }

        public static string DatabaseConnectionString()
        {
            return "Data Source=" + DatabasePath() + ";Version=3;";
        }

        public static Mono.Data.Sqlite.SqliteConnection DatabaseConnection()
        {
            var connection = new Mono.Data.Sqlite.SqliteConnection(DatabaseConnectionString());
            // Returns an already opened connection. The caller owns it and should release it
            // through CloseDBConnection.
            connection.Open();
            return connection;
        }

        public static void CloseDBConnection(Mono.Data.Sqlite.SqliteConnection connection)
        {
            connection.Close();
            connection.Dispose();
        }

        /// <summary>
        /// Numbers are true when non-zero, for example 2 gives true and 0 gives false. Strings are
        /// handled by the string overload, and null or DBNull gives false.
        /// </summary>
        public static bool ToBool(this object value)
        {
            if (value == null || value is System.DBNull)
                return false;
            if (value is string)
                return ToBool((string)value);
            return System.Convert.ToInt64(value) != 0;
        }

        public static bool ToBool(string value)
        {
            long number;
            if (long.TryParse(value, out number))
                return number != 0;
            // Non-numeric strings are true only for "true" in any letter case. "1" is true, "0" is
            // false, and "yes" is false.
            return string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        public static string SafeGetString(this Mono.Data.Sqlite.SqliteDataReader reader, string column)
        {
            int ordinal = reader.GetOrdinal(column);
            // A NULL column gives an empty string instead of an exception.
            return reader.IsDBNull(ordinal) ? string.Empty : reader.GetString(ordinal);
        }

        public static int SafeGetInt32(this Mono.Data.Sqlite.SqliteDataReader reader, string column)
        {
            int ordinal = reader.GetOrdinal(column);
            return reader.IsDBNull(ordinal) ? 0 : reader.GetInt32(ordinal);
        }
    }
}
