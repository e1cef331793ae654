/*
 * Mirrors StoreTenderTypeCurrency records into the STORETENDERTYPECURRENCY table. Save runs all
 * records through one prepared INSERT OR REPLACE inside a single transaction. Records flagged Del
 * are routed to a three-column keyed delete on the same connection. DeleteAll clears the table on
 * a separate connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class StoreTenderTypeCurrencyImportRepository
    {
        /// <summary>
        /// Unfiltered delete that autocommits on its own connection, independent of any Save in
        /// progress.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from STORETENDERTYPECURRENCY", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A null or empty list is a no-op. Otherwise records are applied in order, and the whole
        /// batch commits at the end or not at all.
        /// </summary>
        public void Save(List<StoreTenderTypeCurrency> storeTenderTypes)
        {
            if (storeTenderTypes == null || storeTenderTypes.Count == 0) return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        SqliteParameter pStoreId = new SqliteParameter("@STOREID", DbType.String);
                        SqliteParameter pTenderId = new SqliteParameter("@TENDERTYPEID", DbType.String);
                        SqliteParameter pCURRENCYCODE = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        SqliteParameter pDescription = new SqliteParameter("@DESCRIPTION", DbType.String);

                        cmd.Parameters.Add(pStoreId);
                        cmd.Parameters.Add(pTenderId);
                        cmd.Parameters.Add(pCURRENCYCODE);
                        cmd.Parameters.Add(pDescription);

                        cmd.Prepare();

                        foreach (var rec in storeTenderTypes)
                        {
                            // A record with Del true is deleted by the same three values that are
                            // bound as the first three insert parameters, then skipped. Des plays
                            // no part in the match.
                            if (rec.Del == true)
                            {
                                Delete(rec.Si, rec.Tti, rec.CC, conn);
                                continue;
                            }

                            pStoreId.Value = rec.Si;
                            pTenderId.Value = rec.Tti;
                            pCURRENCYCODE.Value = rec.CC;
                            pDescription.Value = rec.Des;

                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// A row is removed only when STOREID, TENDERTYPEID and CURRENCYCODE all match. Using conn
        /// keeps it inside Save's transaction.
        /// </summary>
        private void Delete(string storeId,string tendertypeId ,string currencycode,SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = @"delete from STORETENDERTYPECURRENCY where STOREID = @STOREID AND 
                    TENDERTYPEID = @TENDERTYPEID AND CURRENCYCODE = @CURRENCYCODE";
                cmd.Parameters.Add(new SqliteParameter("@STOREID", DbType.String) { Value = storeId });
                cmd.Parameters.Add(new SqliteParameter("@TENDERTYPEID", DbType.String) { Value = tendertypeId });
                cmd.Parameters.Add(new SqliteParameter("@CURRENCYCODE", DbType.String) { Value = currencycode });
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// The placeholder names must match the four parameters created in Save. A conflicting
        /// existing row is replaced rather than raising a constraint error.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO STORETENDERTYPECURRENCY(
        STOREID,
        TENDERTYPEID,
        CURRENCYCODE ,
        DESCRIPTION) 
VALUES( @STOREID,
        @TENDERTYPEID,
        @CURRENCYCODE ,
        @DESCRIPTION)
";
    }
}
