/*
 * Mirrors TaxSetup records into the TAXSETUP table. Save applies each record inside one
 * transaction, either as a prepared INSERT OR REPLACE or, when flagged Del, as a delete keyed on
 * both tax group columns over the same connection. DeleteAll empties the table through its own
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TaxSetupImportRepository
    { 
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from TAXSETUP", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        public void Save(List<TaxSetup> taxSetups)
        {
            // A null or empty list returns before opening a connection. Otherwise all records
            // commit together, or none do if a statement throws.
            if (taxSetups == null || taxSetups.Count == 0) return;
            
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        SqliteParameter pBTG = new SqliteParameter("@BUSINESSTAXGROUP", DbType.String);
                        SqliteParameter pPTG = new SqliteParameter("@PRODUCTTAXGROUP", DbType.String);
                        SqliteParameter pTP = new SqliteParameter("@TAXPERCENT", DbType.Decimal);

                        cmd.Parameters.Add(pBTG);
                        cmd.Parameters.Add(pPTG);
                        cmd.Parameters.Add(pTP);

                        cmd.Prepare();

                        foreach (var rec in taxSetups)
                        {
                            // The same BTG and PTG pair that the insert would bind identifies the
                            // row to remove. The continue prevents the deleted pair from being
                            // written again.
                            if (rec.Del == true)
                            {
                                Delete(rec.BTG,rec.PTG, conn);
                                continue;
                            }

                            pBTG.Value = rec.BTG;
                            pPTG.Value = rec.PTG;
                            pTP.Value = rec.TP;

                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Removes only the row matching both group values, so other rows sharing one of the groups
        /// remain. It uses Save's connection to stay in its transaction.
        /// </summary>
        private void Delete(string BTG,string PTG, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from TAXSETUP where BUSINESSTAXGROUP = @BUSINESSTAXGROUP AND PRODUCTTAXGROUP = @PRODUCTTAXGROUP";
                cmd.Parameters.Add(new SqliteParameter("@BUSINESSTAXGROUP", DbType.String) { Value = BTG });
                cmd.Parameters.Add(new SqliteParameter("@PRODUCTTAXGROUP", DbType.String) { Value = PTG });
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// TAXPERCENT is bound as Decimal. A conflicting existing row is replaced, so importing the
        /// same group pair again updates its percent.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO TAXSETUP(	    
        BUSINESSTAXGROUP,
	    PRODUCTTAXGROUP,
	    TAXPERCENT) 
VALUES( @BUSINESSTAXGROUP,
	    @PRODUCTTAXGROUP,
	    @TAXPERCENT) ";
    }
}
