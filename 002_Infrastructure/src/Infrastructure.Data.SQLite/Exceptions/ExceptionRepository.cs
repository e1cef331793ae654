/*
 * Keeps a log of exceptions shown to the user in the EXCEPTIONLOG table and reads the newest
 * entries back. Each call opens its own Connection and disposes it at the end. Entries are ordered
 * by ID, so "latest" means most recently inserted, not latest by the DATE column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Exceptions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Exceptions
{
    public class ExceptionRepository : IExceptionRepository
    {
        private static readonly string insertCommandText =
            "INSERT INTO EXCEPTIONLOG (DATE, TYPE, USERMESSAGE, MESSAGE, ASSTRING) VALUES (@DATE, @TYPE, @USERMESSAGE, @MESSAGE, @ASSTRING)";
        private static readonly string getLatestCommandText = "SELECT * FROM EXCEPTIONLOG ORDER BY ID DESC LIMIT @COUNT";

        public void Save(ExceptionForDisplay exception)
        {
            using (var connection = new Connection())
            using (SqliteCommand cmd = connection.CreateCommand(insertCommandText))
            {
                cmd.Parameters.Add(new SqliteParameter("@DATE", DbType.DateTime) { Value = exception.Date });
                cmd.Parameters.Add(new SqliteParameter("@TYPE", DbType.String) { Value = exception.Type });
                // UserMessage may be null and is then stored as NULL; the cast to object lets the
                // ?? operator combine a string with DBNull.
                cmd.Parameters.Add(new SqliteParameter("@USERMESSAGE", DbType.String) { Value = (object)exception.UserMessage ?? DBNull.Value });
                cmd.Parameters.Add(new SqliteParameter("@MESSAGE", DbType.String) { Value = exception.Message });
                cmd.Parameters.Add(new SqliteParameter("@ASSTRING", DbType.String) { Value = exception.AsString });
                cmd.ExecuteNonQuery();
            }
        }

        public List<ExceptionForDisplay> GetNLatestExceptions(int count)
        {
            var exceptions = new List<ExceptionForDisplay>();
            using (var connection = new Connection())
            using (SqliteCommand cmd = connection.CreateCommand(getLatestCommandText))
            {
                // LIMIT takes the count as a parameter. A count of 0 returns an empty list, and in
                // SQLite a negative limit means no limit, so every entry comes back.
                cmd.Parameters.Add(new SqliteParameter("@COUNT", DbType.Int32) { Value = count });
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A NULL USERMESSAGE is read back as an empty string through ToString, not
                        // as null, so a saved null comes back as an empty message.
                        exceptions.Add(new ExceptionForDisplay
                        {
                            Date = reader.GetDateTime(reader.GetOrdinal("DATE")),
                            Type = reader["TYPE"].ToString(),
                            UserMessage = reader["USERMESSAGE"].ToString(),
                            Message = reader["MESSAGE"].ToString(),
                            AsString = reader["ASSTRING"].ToString()
                        });
                    }
                }
            }
            return exceptions;
        }
    }
}
