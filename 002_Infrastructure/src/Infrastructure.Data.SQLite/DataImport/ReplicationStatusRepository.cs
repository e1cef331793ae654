/*
 * Keeps one REPLICATIONSTATUS row per table recording how far its replication has got, and reads
 * that progress back. Each method opens and closes its own connection from
 * SqliteHelper.DatabaseConnectionString, so the table is the only state shared between calls. Save
 * first sets LASTROWUPDATED to 0 on all rows and then writes its own row with the flag at 1, which
 * is how GetLastUpdatingTableStatus finds the latest save.
 */
using Mono.Data.Sqlite;
using System;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class ReplicationStatusRepository
    {
        /// <summary>
        /// INSERT OR REPLACE deletes any row that conflicts on a unique or primary key before
        /// inserting, so a colliding save overwrites that row instead of failing.
        /// </summary>
        private string sqlInsert = "INSERT OR REPLACE INTO REPLICATIONSTATUS(TABLENAME,ACTION,STATE,LASTKEY,RECORDCOUNT,TOTALCOUNT,LASTROWUPDATED,THREADID,MODIFIEDDATE) VALUES(@TABLENAME,@ACTION,@STATE,@LASTKEY,@RECORDCOUNT,@TOTALCOUNT,@LASTROWUPDATED,@THREADID,@MODIFIEDDATE)";
        private string sqlSelectByPK = "SELECT * FROM REPLICATIONSTATUS WHERE TABLENAME = @TABLENAME";
        private string sqlSelectUpdating = "SELECT * FROM REPLICATIONSTATUS WHERE LASTROWUPDATED=1";

        /// <summary>
        /// Removes every row, so GetLastUpdatingTableStatus and GetLastKey return empty strings
        /// until the next Save.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var command = new SqliteCommand("delete from REPLICATIONSTATUS", conn))
                    command.ExecuteNonQuery();

                conn.Close();
            }
        }

        /// <summary>
        /// Keeps the rows but resets STATE, LASTKEY, THREADID and RECORDCOUNT; TOTALCOUNT, ACTION
        /// and LASTROWUPDATED keep their values.
        /// </summary>
        public void ClearAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                using (var command = new SqliteCommand("update REPLICATIONSTATUS set STATE ='U', LASTKEY = '', THREADID = '', RECORDCOUNT = 0", conn))
                    command.ExecuteNonQuery();

                conn.Close();
            }
        }

        public void Save(string tableName, bool isFullReplication, string lastKey, int recordCount, int totalCount, string threadId, bool isFinal)
        {
            // The reset and the insert use separate connections and no shared transaction, so the
            // reset stays applied if the insert throws; an exception here stops Save before
            // anything is written.
            ClearLastUpdatedFlag();

            // Example: isFullReplication false and isFinal false give ACTION 'Update' and STATE
            // 'I'; true and true give 'Full' and 'P'.
            string action = "Full";
            string state = "I";
            if (!isFullReplication)
                action = "Update";
            if (isFinal)
                state = "P";

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = sqlInsert;

                    command.Parameters.Add("@TABLENAME", System.Data.DbType.String).Value = tableName;
                    command.Parameters.Add("@ACTION", System.Data.DbType.String).Value = action;
                    command.Parameters.Add("@STATE", System.Data.DbType.String).Value = state;
                    command.Parameters.Add("@LASTKEY", System.Data.DbType.String).Value = lastKey;
                    command.Parameters.Add("@RECORDCOUNT", System.Data.DbType.Int32).Value = recordCount;
                    command.Parameters.Add("@TOTALCOUNT", System.Data.DbType.Int32).Value = totalCount;
                    // Marks this row for sqlSelectUpdating; the reset above has just set every
                    // other row to 0.
                    command.Parameters.Add("@LASTROWUPDATED", System.Data.DbType.Int32).Value = 1;
                    command.Parameters.Add("@THREADID", System.Data.DbType.String).Value = threadId;
                    // Local time, not UTC.
                    command.Parameters.Add("@MODIFIEDDATE", System.Data.DbType.DateTime).Value = DateTime.Now;

                    command.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Formats the flagged row as "TABLENAME: RECORDCOUNT/TOTALCOUNT", e.g. table X at 50 of
        /// 200 gives "X: 50/200". No flagged row, an empty table name or any exception, which the
        /// catch discards, gives an empty string.
        /// </summary>
        public string GetLastUpdatingTableStatus()
        {
            string ret = string.Empty;
            try
            {
                using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                {
                    conn.Open();

                    using (var command = new SqliteCommand(sqlSelectUpdating, conn))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            string tableName = string.Empty;
                            int recordCount = 0;
                            int totalCount = 0;

                            // The break keeps only the first row; with no ORDER BY, SQLite decides
                            // which one if several are flagged.
                            while (reader.Read())
                            {
                                tableName = reader.SafeGetString("TABLENAME");
                                recordCount = reader.SafeGetInt32("RECORDCOUNT");
                                totalCount = reader.SafeGetInt32("TOTALCOUNT");
                                break;
                            }
                            if (!string.IsNullOrEmpty(tableName))
                            {
                                ret = string.Format("{0}: {1}/{2}", tableName, recordCount, totalCount);
                            }
                            reader.Close();
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception)
            {
                //do nothing
            }
            return ret;
        }

        /// <summary>
        /// Returns LASTKEY from the first row matching tableName; no match or any exception gives
        /// an empty string.
        /// </summary>
        public string GetLastKey(string tableName)
        {
            string ret = string.Empty;
            try
            {
                using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                {
                    conn.Open();
                    using (var command = new SqliteCommand(sqlSelectByPK, conn))
                    {
                        command.Parameters.Add("@TABLENAME", System.Data.DbType.String).Value = tableName;
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                ret = reader.SafeGetString("LASTKEY");
                                break;
                            }
                            reader.Close();
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Unlike the two getters, this passes exceptions on to its caller.
        /// </summary>
        public void ClearLastUpdatedFlag()
        {
            try
            {
                using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
                {
                    conn.Open();
                    using (var command = new SqliteCommand("update REPLICATIONSTATUS set LastRowUpdated=0 ", conn))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
