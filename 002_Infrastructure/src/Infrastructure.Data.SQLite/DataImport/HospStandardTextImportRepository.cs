/*
 * Keeps the local SQLite table HOSPSTANDARDTEXT in step with an imported list of standard-text
 * records. Save opens its own connection and upserts each record by ID through one prepared
 * statement inside a transaction. Records flagged Del go to Delete on that same connection
 * instead. DeleteAll clears the table on a separate connection with no transaction, so a full
 * reload calls DeleteAll before Save; calling it afterwards would erase what Save wrote.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospStandardTextImportRepository
    {
        /// <summary>
        /// INSERT OR REPLACE turns each row into an upsert: a row whose key clashes with an
        /// existing one replaces it, so importing ID "5" twice leaves a single row holding the
        /// later DESCRIPTION.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO HOSPSTANDARDTEXT(ID ,DESCRIPTION) 
VALUES(@ID, @DESCRIPTION)
";
        
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from HOSPSTANDARDTEXT", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<HospStandardText> standardText)
        {
            // A null or empty list returns before any connection is opened, so nothing is written.
            if (standardText == null || standardText.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        var paramId  = new SqliteParameter("@ID", System.Data.DbType.String);
                        var paramDes = new SqliteParameter("@DESCRIPTION", System.Data.DbType.String);

                        cmd.Parameters.Add(paramId);
                        cmd.Parameters.Add(paramDes);

                        // The statement is prepared once, and the loop only swaps the values held
                        // by paramId and paramDes.
                        cmd.Prepare();

                        foreach (var item in standardText)
                        {
                            // Entries are handled in list order, so a Del entry removes a row that
                            // an earlier entry in the same list has just upserted.
                            if (item.Del)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramDes.Value = item.Des;
                            cmd.ExecuteNonQuery();
                        }

                        // Commit runs only after the whole list; if a statement throws, the
                        // transaction is disposed uncommitted and rolled back.
                        transaction.Commit();
                    }
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Deletes by ID with a new command on the caller's open connection; an ID with no matching
        /// row deletes nothing and raises no error.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from HOSPSTANDARDTEXT where ID = @ID";
                cmd.Parameters.Add(new SqliteParameter("@ID", Id));
                cmd.ExecuteNonQuery();
            }
        }
    }
}
