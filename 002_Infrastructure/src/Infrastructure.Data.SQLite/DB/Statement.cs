/*
 * Builds one parameterized SQLite command for a table from field and condition lists collected
 * beforehand. AddField and AddCondition only record names and values in call order. CreateCommand
 * turns them into SQL with numbered placeholders @f0, @f1… and @c0, @c1…, and binds each value at
 * the matching index. Conditions are joined with AND and appear only in Update and Delete SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// An insert, update or delete statement on one table, built from its fields and conditions.
    /// </summary>
    public class Statement
    {
        public enum StatementType
        {
            Insert,
            Update,
            Delete,
            InsertOrReplace
        }

        /// <summary>
        /// Name goes into the SQL text, while Value and the optional DbType become a parameter.
        /// </summary>
        private class Field
        {
            public string Name;
            public object Value;
            public DbType? Type;
        }

        private readonly string table;
        private readonly StatementType type;
        private readonly List<Field> fields = new List<Field>();
        private readonly List<Field> conditions = new List<Field>();

        public Statement(string table, StatementType type)
        {
            this.table = table;
            this.type = type;
        }

        public void AddField(string name, object value, DbType? dbType = null)
        {
            fields.Add(new Field { Name = name, Value = value, Type = dbType });
        }

        public void AddCondition(string name, string value)
        {
            // Condition values are bound as strings, so only equality with text values can be
            // expressed.
            conditions.Add(new Field { Name = name, Value = value, Type = DbType.String });
        }

        public SqliteCommand CreateCommand(IConnection connection)
        {
            // With no conditions the WHERE clause is empty, so an Update or Delete then applies to
            // every row of the table.
            string where = conditions.Count == 0 ? string.Empty
                : " WHERE " + string.Join(" AND ", conditions.Select((c, i) => c.Name + " = @c" + i));
            string sql;
            switch (type)
            {
                case StatementType.Insert:
                case StatementType.InsertOrReplace:
                    // Example: table T with fields A and B gives INSERT INTO T (A, B) VALUES (@f0,
                    // @f1), or INSERT OR REPLACE INTO for InsertOrReplace.
                    sql = (type == StatementType.Insert ? "INSERT INTO " : "INSERT OR REPLACE INTO ") + table
                        + " (" + string.Join(", ", fields.Select(f => f.Name)) + ") VALUES ("
                        + string.Join(", ", fields.Select((f, i) => "@f" + i)) + ")";
                    break;
                case StatementType.Update:
                    sql = "UPDATE " + table + " SET " + string.Join(", ", fields.Select((f, i) => f.Name + " = @f" + i)) + where;
                    break;
                default:
                    sql = "DELETE FROM " + table + where;
                    break;
            }

            SqliteCommand command = connection.CreateCommand(sql);
            AddParameters(command, "@f", fields);
            AddParameters(command, "@c", conditions);
            return command;
        }

        private static void AddParameters(SqliteCommand command, string prefix, List<Field> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // A null value becomes DBNull so the column is written as NULL; without an
                // explicit type the provider infers one from the value.
                var parameter = new SqliteParameter(prefix + i) { Value = list[i].Value ?? DBNull.Value };
                if (list[i].Type.HasValue)
                    parameter.DbType = list[i].Type.Value;
                command.Parameters.Add(parameter);
            }
        }
    }
}
