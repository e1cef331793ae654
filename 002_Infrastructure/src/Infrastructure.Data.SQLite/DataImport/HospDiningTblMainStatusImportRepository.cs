/*
 * Mirrors imported main dining-table statuses into HospDiningTblMainStatus, keyed by the integer
 * MAINSTATUSNO. DeleteAll empties the table. Save applies a list in one transaction, upserting
 * entries with a prepared statement and sending entries flagged Del to the private Delete on the
 * same connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospDiningTblMainStatusImportRepository
    {
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from HospDiningTblMainStatus", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// The five columns are paired by position with the VALUES parameters. A row that clashes
        /// with a unique constraint is replaced rather than rejected.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO HospDiningTblMainStatus(
        MAINSTATUSNO,
        DESCRIPTION,
        BILLPRINTED,
        ORDERPAID,
        READYFORSERVING) 
VALUES( @MAINSTATUSNO,
        @DESCRIPTION,
        @BILLPRINTED,
        @ORDERPAID,
        @READYFORSERVING) 
";


        /// <summary>
        /// Null or empty input returns early. Entries apply in list order, so a later entry for the
        /// same status number overrides an earlier one.
        /// </summary>
        public void Save(List<HospDiningTblMainStatus> hospDiningTblMainStatuses)
        {
            if (hospDiningTblMainStatuses == null || hospDiningTblMainStatuses.Count == 0) return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // MAINSTATUSNO is bound as Int32, and the three flags BILLPRINTED,
                        // ORDERPAID and READYFORSERVING as Int16.
                        var pId = new SqliteParameter("@MAINSTATUSNO", DbType.Int32);
                        var pDes = new SqliteParameter("@DESCRIPTION", DbType.String);
                        var pBp = new SqliteParameter("@BILLPRINTED", DbType.Int16);
                        var pOp = new SqliteParameter("@ORDERPAID", DbType.Int16);
                        var pRfS = new SqliteParameter("@READYFORSERVING", DbType.Int16);

                        cmd.Parameters.Add(pId);
                        cmd.Parameters.Add(pDes);
                        cmd.Parameters.Add(pBp);
                        cmd.Parameters.Add(pOp);
                        cmd.Parameters.Add(pRfS);

                        cmd.Prepare();

                        foreach (HospDiningTblMainStatus entry in hospDiningTblMainStatuses)
                        {
                            if (entry.Del)
                            {
                                Delete(entry.Id, conn);
                                continue;
                            }
                            pId.Value = entry.Id;
                            pDes.Value = entry.Des;
                            pBp.Value = entry.Bp;
                            pOp.Value = entry.Op;
                            pRfS.Value = entry.RfS;

                            cmd.ExecuteNonQuery();
                        }
                        // Commits every insert and delete of the batch together. An exception
                        // before this point rolls them all back when the transaction is disposed.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }


        /// <summary>
        /// Runs on Save's connection, so the delete joins the open transaction.
        /// </summary>
        private void Delete(int Id,SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                // Builds the statement text by formatting the integer into it rather than binding
                // a parameter. For Id 3 the text ends with "where MAINSTATUSNO = 3"; with no such
                // row nothing is deleted.
                cmd.CommandText = string.Format("delete from HospDiningTblMainStatus where MAINSTATUSNO = {0}", Id);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
