using System;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// A database transaction on a <see cref="Connection"/>; commands created through it run inside it.
    /// Disposing it without <see cref="Commit"/> rolls it back.
    /// </summary>
    public class Transaction : IConnection, IDisposable
    {
        private readonly SqliteTransaction transaction;

        public Transaction(SqliteTransaction transaction)
        {
            this.transaction = transaction;
        }

        /// <summary>
        /// The command is bound to this transaction's connection and to the transaction itself, so
        /// Commit or a rollback on dispose settles its work.
        /// </summary>
        public SqliteCommand CreateCommand(string commandText)
        {
            return new SqliteCommand(commandText, transaction.Connection, transaction);
        }

        public void Commit()
        {
            transaction.Commit();
        }

        public void Dispose()
        {
            transaction.Dispose();
        }
    }
}
