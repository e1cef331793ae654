/*
 * Helpers for SQLite providers that run a command, or build one and run it. They dispose the
 * reader or command they open themselves and leave the connection to the caller. Reads call a
 * populator delegate once per row, so each list follows the query's row order and is empty when no
 * row matches.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// Base of the providers: reads lists of entities and writes statements through a connection.
    /// </summary>
    public abstract class DataProvider
    {
        protected DataProvider()
        {
        }

        protected List<T> GetList<T>(IConnection connection, SqliteCommand command, DataConstructionPopulator<T> populator)
        {
            var list = new List<T>();
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The populator must copy what it needs from the current row, because the
                    // reader moves on and is closed when the loop ends.
                    list.Add(populator(reader));
                }
            }
            return list;
        }

        protected List<T> GetList<T, B>(IConnection connection, SqliteCommand command, B param, DataConstructionPopulatorWithParam<T, B> populator)
        {
            var list = new List<T>();
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(populator(reader, param));
                }
            }
            return list;
        }

        protected void DeleteRecord(IConnection connection, string table, string field, object value)
        {
            // Only the value is bound as a parameter; table and field go into the SQL text as
            // given. Every row that matches the value is deleted, and none when nothing matches.
            using (SqliteCommand command = connection.CreateCommand("DELETE FROM " + table + " WHERE " + field + " = @value"))
            {
                command.Parameters.Add(new SqliteParameter("@value") { Value = value });
                command.ExecuteNonQuery();
            }
        }

        protected bool RecordExists(IConnection connection, string table, string field, string value)
        {
            using (SqliteCommand command = connection.CreateCommand("SELECT COUNT(*) FROM " + table + " WHERE " + field + " = @value"))
            {
                command.Parameters.Add(new SqliteParameter("@value", DbType.String) { Value = value });
                // SQLite returns COUNT(*) as a 64-bit integer, which is why the result is unboxed
                // as long. Any count above zero means the record exists.
                return (long)command.ExecuteScalar() > 0;
            }
        }

        protected long Count(IConnection connection, string table)
        {
            using (SqliteCommand command = connection.CreateCommand("SELECT COUNT(*) FROM " + table))
            {
                return (long)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The statement builds its own command and binds its own parameters; this only runs the
        /// command and disposes it.
        /// </summary>
        protected void Save(IConnection connection, Statement statement)
        {
            using (SqliteCommand command = statement.CreateCommand(connection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
