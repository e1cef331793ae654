/*
 * Mirrors imported customer records into the local SQLite CUSTOMER table. DeleteAll empties the
 * table on a connection of its own. Save walks a list inside one transaction, upserting each
 * record through a single prepared INSERT OR REPLACE command. Records flagged Del go instead to
 * the private Delete, which removes the row by account number on the same connection. Because
 * inserts and deletes share that connection and its transaction, a whole batch is committed
 * together or rolled back together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class CustomerImportRepository
    {
        /// <summary>
        /// Removes every customer row with one statement on a fresh connection, outside any
        /// transaction that Save opens. SQLite matches table names without regard to case, so
        /// CUSTOMER here and Customer in the insert name the same table.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from CUSTOMER", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Every row of a Save call reuses this upsert text. When a new row clashes with a unique
        /// or primary key constraint on Customer, SQLite deletes the clashing row and inserts this
        /// one, so re-importing a customer overwrites it instead of failing. Each of the 23 columns
        /// is paired by position with the parameter in the same place in VALUES, so both lists must
        /// change together.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO Customer(ACCOUNTNUM,
        NAME,
        CURRENCY,
        BLOCKED,
        STREET,
        CITY,
        ZIPCODE,
        STATE,
        COUNTY,
        COUNTRY,
        URL,
        EMAIL,
        CELLULARPHONE,
        PHONELOCAL,
        INCLTAX,
        TAXGROUP,
        FIRSTNAME,
        MIDDLENAME,
        LASTNAME,
        NAMEPREFIX,
        NAMESUFFIX,
        RECEIPTOPTION,
        RECEIPTEMAIL) 
VALUES(@ACCOUNTNUM,
        @NAME,
        @CURRENCY,
        @BLOCKED,
        @STREET,
        @CITY,
        @ZIPCODE,
        @STATE,
        @COUNTY,
        @COUNTRY,
        @URL,
        @EMAIL,
        @CELLULARPHONE,
        @PHONELOCAL,
        @INCLTAX,
        @TAXGROUP,
        @FIRSTNAME,
        @MIDDLENAME,
        @LASTNAME,
        @NAMEPREFIX,
        @NAMESUFFIX,
        @RECEIPTOPTION,
        @RECEIPTEMAIL)";


        /// <summary>
        /// A null or empty list returns before any connection opens. Otherwise entries are applied
        /// in list order. For the same account number, a Del entry followed by a normal entry
        /// leaves the row present, while the reverse order leaves it deleted.
        /// </summary>
        public void Save(List<Customer> customers)
        {
            if (customers == null || customers.Count == 0) return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // Parameters are built once and reused for every row; only their Value
                        // changes per entry. BLOCKED and INCLTAX are bound as Int16, RECEIPTOPTION
                        // as Int32 and all others as text.
                        var pAN = new SqliteParameter("@ACCOUNTNUM", DbType.String);
                        var pNa = new SqliteParameter("@NAME", DbType.String);
                        var pCur = new SqliteParameter("@CURRENCY", DbType.String);
                        var pBl = new SqliteParameter("@BLOCKED", DbType.Int16);
                        var pSt = new SqliteParameter("@STREET", DbType.String);
                        var pCi = new SqliteParameter("@CITY", DbType.String);
                        var pZC = new SqliteParameter("@ZIPCODE", DbType.String);
                        var pStat = new SqliteParameter("@STATE", DbType.String);
                        var pCo = new SqliteParameter("@COUNTY", DbType.String);
                        var pCon = new SqliteParameter("@COUNTRY", DbType.String);
                        var pURL = new SqliteParameter("@URL", DbType.String);
                        var pEm = new SqliteParameter("@EMAIL", DbType.String);
                        var pcp = new SqliteParameter("@CELLULARPHONE", DbType.String);
                        var pPL = new SqliteParameter("@PHONELOCAL", DbType.String);
                        var pIT = new SqliteParameter("@INCLTAX", DbType.Int16);
                        var pTG = new SqliteParameter("@TAXGROUP", DbType.String);
                        var pFN = new SqliteParameter("@FIRSTNAME", DbType.String);
                        var pMN = new SqliteParameter("@MIDDLENAME", DbType.String);
                        var pLN = new SqliteParameter("@LASTNAME", DbType.String);
                        var pNP = new SqliteParameter("@NAMEPREFIX", DbType.String);
                        var pNS = new SqliteParameter("@NAMESUFFIX", DbType.String);
                        var pRO = new SqliteParameter("@RECEIPTOPTION", DbType.Int32);
                        var pRE = new SqliteParameter("@RECEIPTEMAIL", DbType.String);

                        cmd.Parameters.Add(pAN);
                        cmd.Parameters.Add(pNa);
                        cmd.Parameters.Add(pCur);
                        cmd.Parameters.Add(pBl);
                        cmd.Parameters.Add(pSt);
                        cmd.Parameters.Add(pCi);
                        cmd.Parameters.Add(pZC);
                        cmd.Parameters.Add(pStat);
                        cmd.Parameters.Add(pCo);
                        cmd.Parameters.Add(pCon);
                        cmd.Parameters.Add(pURL);
                        cmd.Parameters.Add(pEm);
                        cmd.Parameters.Add(pcp);
                        cmd.Parameters.Add(pPL);
                        cmd.Parameters.Add(pIT);
                        cmd.Parameters.Add(pTG);
                        cmd.Parameters.Add(pFN);
                        cmd.Parameters.Add(pMN);
                        cmd.Parameters.Add(pLN);
                        cmd.Parameters.Add(pNP);
                        cmd.Parameters.Add(pNS);
                        cmd.Parameters.Add(pRO);
                        cmd.Parameters.Add(pRE);


                        // Preparing once lets SQLite compile the statement a single time for the
                        // whole loop.
                        cmd.Prepare();

                        foreach (var entry in customers)
                        {
                            // Flagged entries skip the insert entirely, and only their account
                            // number is used.
                            if (entry.Del)
                            {
                                Delete(entry.AN,conn);
                                continue;
                            }
                            // All 23 parameters are reassigned on each pass, so no value from the
                            // previous customer carries over into the next row.
                            pAN.Value = entry.AN;
                            pNa.Value = entry.Na;
                            pCur.Value = entry.Cur;
                            pBl.Value = entry.Bl;
                            pSt.Value = entry.St;
                            pCi.Value = entry.Ci;
                            pZC.Value = entry.ZC;
                            pStat.Value = entry.Sta;
                            pCo.Value = entry.Co;
                            pCon.Value = entry.Con;
                            pURL.Value = entry.URL;
                            pEm.Value = entry.Em;
                            pcp.Value = entry.cp;
                            pPL.Value = entry.PL;
                            pIT.Value = entry.IT;
                            pTG.Value = entry.TG;
                            pFN.Value = entry.FN;
                            pMN.Value = entry.MN;
                            pLN.Value = entry.LN;
                            pNP.Value = entry.NP;
                            pNS.Value = entry.NS;
                            pRO.Value = entry.RO;
                            pRE.Value = entry.RE;

                            cmd.ExecuteNonQuery();
                        }
                        // This line is reached only if every insert and delete succeeded. If any
                        // of them throws, disposing the uncommitted transaction rolls back the
                        // whole batch, including deletes that already ran.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Deletes by ACCOUNTNUM using a new command on the caller's connection; with no matching
        /// row it deletes nothing and does not fail. It runs while Save's transaction is open on
        /// that connection, so the delete commits or rolls back with the batch.
        /// </summary>
        private void Delete(string Id,SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from CUSTOMER where ACCOUNTNUM = @ACCOUNTNUM";
                cmd.Parameters.Add(new SqliteParameter("@ACCOUNTNUM", DbType.String) { Value = Id });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
