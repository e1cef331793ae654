/*
 * Mirrors a list of Store records into the local SQLite STORE table. Save opens one connection and
 * one transaction. It prepares a single INSERT OR REPLACE command whose parameter objects are
 * built once and refilled for each record. Records flagged Del go to the private Delete helper on
 * that same connection. DeleteAll empties the table through its own connection, and the two public
 * methods share nothing but the database file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class StoreImportRepository
    { 
        /// <summary>
        /// Removes every STORE row with no filter, outside any explicit transaction, so SQLite
        /// commits the delete as soon as ExecuteNonQuery returns.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open(); 
                using (SqliteCommand cmd = new SqliteCommand("delete from STORE", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close(); 
            }
        }

        /// <summary>
        /// Records are applied in list order, so the last entry for an Id wins: [A upsert, A Del]
        /// leaves no row for A, while [A Del, A upsert] leaves the upserted row. A null or empty
        /// list returns before any connection opens.
        /// </summary>
        public void Save(List<Store> stores)
        {          
            if (stores == null || stores.Count == 0) return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // The inserts and Delete calls below all run on conn, so SQLite holds them in this
                // one transaction. If any statement throws, Commit is skipped and the batch is
                // discarded when the transaction is disposed.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // Each name must match a placeholder in sqlInsert. The flag is bound as
                        // Int16, the two coordinates as Decimal, and all other columns as strings.
                        SqliteParameter pId = new SqliteParameter("@ID", DbType.String);
                        SqliteParameter pNAME = new SqliteParameter("@NAME", DbType.String);
                        SqliteParameter pSTREET = new SqliteParameter("@STREET", DbType.String);
                        SqliteParameter pZIPCODE = new SqliteParameter("@ZIPCODE", DbType.String);
                        SqliteParameter pCITY = new SqliteParameter("@CITY", DbType.String);
                        SqliteParameter pCOUNTY = new SqliteParameter("@COUNTY", DbType.String);
                        SqliteParameter pSTATE = new SqliteParameter("@STATE", DbType.String);
                        SqliteParameter pCOUNTRY = new SqliteParameter("@COUNTRY", DbType.String);
                        SqliteParameter pPHONE = new SqliteParameter("@PHONE", DbType.String);
                        SqliteParameter pCURRENCY = new SqliteParameter("@CURRENCY", DbType.String);
                        SqliteParameter pCULTURENAME = new SqliteParameter("@CULTURENAME", DbType.String);
                        SqliteParameter pFUNC = new SqliteParameter("@FUNCTIONALITYPROFILE", DbType.String);
                        SqliteParameter pTAXGROUP = new SqliteParameter("@TAXGROUP", DbType.String);
                        SqliteParameter pDCA = new SqliteParameter("@DEFAULTCUSTACCOUNT", DbType.String);
                        SqliteParameter pUDCA = new SqliteParameter("@USEDEFAULTCUSTACCOUNT", DbType.Int16);
                        SqliteParameter pLAT = new SqliteParameter("@LATITUDE", DbType.Decimal);
                        SqliteParameter pLON = new SqliteParameter("@LONGITUDE", DbType.Decimal);

                        cmd.Parameters.Add(pId);
                        cmd.Parameters.Add(pNAME);
                        cmd.Parameters.Add(pSTREET);
                        cmd.Parameters.Add(pZIPCODE);
                        cmd.Parameters.Add(pCITY);
                        cmd.Parameters.Add(pCOUNTY);
                        cmd.Parameters.Add(pSTATE);
                        cmd.Parameters.Add(pCOUNTRY);
                        cmd.Parameters.Add(pPHONE);
                        cmd.Parameters.Add(pCURRENCY);
                        cmd.Parameters.Add(pCULTURENAME);
                        cmd.Parameters.Add(pFUNC);
                        cmd.Parameters.Add(pTAXGROUP);
                        cmd.Parameters.Add(pDCA);
                        cmd.Parameters.Add(pUDCA);
                        cmd.Parameters.Add(pLAT);
                        cmd.Parameters.Add(pLON);                        
                        // Prepared once. Afterwards only parameter Values change, so one compiled
                        // statement serves every record.
                        cmd.Prepare();

                        foreach (var rec in stores)
                        {
                            // Only a Del equal to true removes the row. The continue skips the
                            // insert, so a deleted record is not written back.
                            if (rec.Del == true)
                            {
                                Delete(rec.Id, conn);
                                continue;
                            }

                            // All 17 parameters are reassigned on every pass, so no value from the
                            // previous record carries over.
                            pId.Value = rec.Id;
                            pNAME.Value = rec.Name;
                            pSTREET.Value = rec.Street;
                            pZIPCODE.Value = rec.ZC;
                            pCITY.Value = rec.City;
                            pCOUNTY.Value = rec.Co;
                            pSTATE.Value = rec.st;
                            pCOUNTRY.Value = rec.Con;
                            pPHONE.Value = rec.ph;
                            pCURRENCY.Value = rec.cu;
                            pCULTURENAME.Value = rec.cn;
                            pFUNC.Value = rec.FP;
                            pTAXGROUP.Value = rec.tg;
                            pDCA.Value = rec.dca ;
                            pUDCA.Value = rec.udca;
                            pLAT.Value = rec.lat;
                            pLON.Value = rec.lon;
                            
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Builds a fresh command on the caller's open connection instead of opening its own, which
        /// keeps the delete inside Save's transaction.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from STORE where ID = @ID";
                cmd.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id });
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// INSERT OR REPLACE makes SQLite drop any row that conflicts on a STORE unique key before
        /// inserting, so re-importing a record overwrites it instead of failing. Adding a column
        /// means changing this text, a parameter and its assignment together.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO STORE(      
        ID ,
        NAME,
        STREET,
        ZIPCODE,
        CITY,
        COUNTY,
        STATE,
        COUNTRY,
        PHONE,
        CURRENCY,
        CULTURENAME,
        FUNCTIONALITYPROFILE,
        TAXGROUP,
        DEFAULTCUSTACCOUNT,
        USEDEFAULTCUSTACCOUNT,
        LATITUDE,
        LONGITUDE)
VALUES( @ID ,
        @NAME,
        @STREET,
        @ZIPCODE,
        @CITY,
        @COUNTY,
        @STATE,
        @COUNTRY,
        @PHONE,
        @CURRENCY,
        @CULTURENAME,
        @FUNCTIONALITYPROFILE,
        @TAXGROUP,
        @DEFAULTCUSTACCOUNT,
        @USEDEFAULTCUSTACCOUNT,
        @LATITUDE,
        @LONGITUDE)
";
    }    
}
