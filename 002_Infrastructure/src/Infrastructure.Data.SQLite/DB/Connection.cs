/*
 * Wraps one SQLite connection that SqliteHelper supplies when the object is constructed. Commands
 * and transactions created here all share that connection, and Dispose hands it back to
 * SqliteHelper to close. The repositories create one in a using block for each unit of work.
 */
using System;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// An open connection to the app's database, closed when disposed.
    /// </summary>
    public class Connection : IConnection, IDisposable
    {
        private readonly SqliteConnection connection;

        public Connection()
        {
            connection = SqliteHelper.DatabaseConnection();
        }

        public SqliteCommand CreateCommand(string commandText)
        {
            return new SqliteCommand(commandText, connection);
        }

        public Transaction BeginTransaction()
        {
            return new Transaction(connection.BeginTransaction());
        }

        public void Dispose()
        {
            SqliteHelper.CloseDBConnection(connection);
        }
    }
}
