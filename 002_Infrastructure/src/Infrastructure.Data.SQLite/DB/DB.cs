using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// Creates the app's database.
    /// </summary>
    public static class DB
    {
        /// <summary>
        /// Creates the tables that do not exist yet, then starts the trial licence period on the first run.
        /// </summary>
        public static void CreateTables(string storeId)
        {
            // The whole script runs as one command on a single connection, which is closed before
            // the licence key is saved.
            using (var connection = new Connection())
            using (var command = connection.CreateCommand(Scripts.CreateDB.CreateTables.SqlStatements()))
            {
                command.ExecuteNonQuery();
            }
            new SystemSettingsRepository().SaveTrialLicenseKey();
        }
    }
}
