/*
 * Keeps the local Discounts table in step with imported discount records. DeleteAll wipes the
 * table. Save applies a list inside one transaction, upserting ordinary entries with a prepared
 * INSERT OR REPLACE. Entries flagged Del go to the private Delete, which removes rows matching ten
 * identifying fields. Both paths use the same connection, so the batch commits or rolls back as
 * one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class DiscountsImportRepository
    {
        /// <summary>
        /// Empties Discounts with one statement on its own connection, apart from any Save
        /// transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from Discounts", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// The 13 columns are matched by position to the VALUES parameters. A row that clashes with
        /// a unique constraint is replaced rather than rejected, so a resent discount overwrites
        /// the stored one.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO Discounts( 
        STOREID,
        PRIORITYNO,
        ITEMID,
        VARIANTID,
        CUSTOMERDISCOUNTGROUP,
        LOYALTYSCHEMECODE,
        FROMDATE,
        TODATE,
        UOMID,
        CURRENCYCODE,
        MINIMUMQUANTITY,
        DISCOUNT,
        OFFERNO) 
VALUES( @STOREID,
        @PRIORITYNO,
        @ITEMID,
        @VARIANTID,
        @CUSTOMERDISCOUNTGROUP,
        @LOYALTYSCHEMECODE,
        @FROMDATE,
        @TODATE,
        @UOMID,
        @CURRENCYCODE,
        @MINIMUMQUANTITY,
        @DISCOUNT,
        @OFFERNO)
";
       
        /// <summary>
        /// A null or empty list returns without opening a connection. Entries are applied in list
        /// order, so a later entry for the same row wins over an earlier one.
        /// </summary>
        public void Save(List<Discount> discounts)
        {
            if (discounts == null || discounts.Count == 0) return;
            
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // Built once and reused for every row. PRIORITYNO is bound as Int32, the
                        // two dates as DateTime, MINIMUMQUANTITY and DISCOUNT as Decimal, and the
                        // rest as text.
                        var pSTI = new SqliteParameter("@STOREID", DbType.String);
                        var pPN = new SqliteParameter("@PRIORITYNO", DbType.Int32);
                        var pIt = new SqliteParameter("@ITEMID", DbType.String);
                        var pVi = new SqliteParameter("@VARIANTID", DbType.String);
                        var pCDG = new SqliteParameter("@CUSTOMERDISCOUNTGROUP", DbType.String);
                        var pLSC = new SqliteParameter("@LOYALTYSCHEMECODE", DbType.String);
                        var pFD = new SqliteParameter("@FROMDATE", DbType.DateTime);
                        var pTD = new SqliteParameter("@TODATE", DbType.DateTime);
                        var pUoI = new SqliteParameter("@UOMID", DbType.String);
                        var pCC = new SqliteParameter("@CURRENCYCODE", DbType.String);
                        var pMQ = new SqliteParameter("@MINIMUMQUANTITY", DbType.Decimal);
                        var pDis = new SqliteParameter("@DISCOUNT", DbType.Decimal);
                        var pON = new SqliteParameter("@OFFERNO", DbType.String);
                        

                        cmd.Parameters.Add(pSTI);
                        cmd.Parameters.Add(pPN);
                        cmd.Parameters.Add(pIt);
                        cmd.Parameters.Add(pVi);
                        cmd.Parameters.Add(pCDG);
                        cmd.Parameters.Add(pLSC);
                        cmd.Parameters.Add(pFD);
                        cmd.Parameters.Add(pTD);
                        cmd.Parameters.Add(pUoI);
                        cmd.Parameters.Add(pCC);
                        cmd.Parameters.Add(pMQ);
                        cmd.Parameters.Add(pDis);
                        cmd.Parameters.Add(pON);

                        cmd.Prepare();

                        foreach (Discount entry in discounts)
                        {
                            if (entry.Del)
                            {
                                // The delete key leaves out CURRENCYCODE, DISCOUNT and OFFERNO, so
                                // a Del entry removes every row matching the other ten fields
                                // whatever those three hold.
                                Delete(entry.STI, entry.It, entry.Vi, entry.UoI, entry.PN, entry.CDG, entry.LSC, entry.FD, entry.TD, entry.MQ, conn);
                                continue;
                            }

                            // All 13 values are overwritten for each entry, so nothing from the
                            // previous discount leaks into the next insert.
                            pSTI.Value = entry.STI;
                            pPN.Value = entry.PN;
                            pIt.Value = entry.It;
                            pVi.Value = entry.Vi;
                            pCDG.Value = entry.CDG;
                            pLSC.Value = entry.LSC;
                            pFD.Value = entry.FD;
                            pTD.Value = entry.TD;
                            pUoI.Value = entry.UoI;
                            pCC.Value = entry.CC;
                            pMQ.Value = entry.MQ;
                            pDis.Value = entry.Dis;
                            pON.Value = entry.ON;
                            
                            cmd.ExecuteNonQuery();
                        }
                        // Reached only if every statement succeeded. An exception leaves the
                        // transaction uncommitted, and its disposal rolls back inserts and deletes
                        // alike.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Combines ten equality tests with AND, so a row is removed only when all of them match. A
        /// null in any text key never satisfies SQL equality, so such an entry deletes nothing.
        /// </summary>
        private void Delete(string storeId, string itemId, string variantId,string UOMID,int PN, string CDG, string LSC, DateTime fromDate, DateTime ToDate, decimal mq ,SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                // Both the stored dates and the parameters pass through SQLite's datetime(), so
                // they are compared in the same normalized text form, to the second.
                cmd.CommandText = "delete from Discounts where STOREID = @STOREID  AND ITEMID = @ITEMID AND VARIANTID = @VARIANTID AND UOMID = @UOMID AND PRIORITYNO = @PRIORITYNO  AND CUSTOMERDISCOUNTGROUP = @CUSTOMERDISCOUNTGROUP AND LOYALTYSCHEMECODE = @LOYALTYSCHEMECODE AND DateTime(FROMDATE) = DateTime(@FROMDATE) AND DateTime(TODATE) = DateTime(@TODATE) AND MINIMUMQUANTITY = @MINIMUMQUANTITY";
                cmd.Parameters.Add(new SqliteParameter("@STOREID", DbType.String) { Value = storeId });
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", DbType.String) { Value = itemId });
                cmd.Parameters.Add(new SqliteParameter("@VARIANTID", DbType.String) { Value = variantId });
                cmd.Parameters.Add(new SqliteParameter("@UOMID", DbType.String) { Value = UOMID });
                cmd.Parameters.Add(new SqliteParameter("@PRIORITYNO", DbType.Int32) { Value = PN });
                cmd.Parameters.Add(new SqliteParameter("@CUSTOMERDISCOUNTGROUP", DbType.String) { Value = CDG });
                cmd.Parameters.Add(new SqliteParameter("@LOYALTYSCHEMECODE", DbType.String) { Value = LSC });
                // Dates are sent as text in a form that datetime() accepts, with any fraction of a
                // second dropped. Two times that differ only below a second therefore compare
                // equal.
                cmd.Parameters.Add(new SqliteParameter("@FROMDATE", DbType.String) { Value = fromDate.ToString("yyyy-MM-dd HH:mm:ss") });
                cmd.Parameters.Add(new SqliteParameter("@TODATE", DbType.String) { Value = ToDate.ToString("yyyy-MM-dd HH:mm:ss") });
                cmd.Parameters.Add(new SqliteParameter("@MINIMUMQUANTITY", DbType.Decimal) { Value = mq });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
