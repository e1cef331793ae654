/*
 * Mirrors StoreTenderType records into the STORETENDERTYPE table. Save prepares one 18-parameter
 * INSERT OR REPLACE and reuses it for every record inside a single transaction. Records flagged
 * Del are sent to a delete keyed on STOREID and TENDERTYPEID over the same connection. DeleteAll
 * wipes the table through its own short-lived connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class StoreTenderTypeImportRepository
    {
        /// <summary>
        /// Clears every STORETENDERTYPE row at once, autocommitting outside any transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from STORETENDERTYPE", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Returns immediately on a null or empty list. Otherwise deletes and upserts are applied
        /// in list order, so a later entry for the same store and tender pair decides what remains.
        /// </summary>
        public void Save(List<StoreTenderType> storeTenderTypes)
        {
            if (storeTenderTypes == null || storeTenderTypes.Count == 0) return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // All statements below share conn, so they sit in this transaction. An exception
                // before Commit leaves nothing applied, because the transaction is disposed
                // uncommitted.
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // The DbTypes differ by column. FUNCTION and ROUNDINGMETHOD are Int32, the
                        // three amount or rounding columns are Decimal, the yes/no style columns
                        // are Int16, and COUNTINGREQUIRED is bound as a string like the ids and
                        // name.
                        SqliteParameter pStoreId = new SqliteParameter("@STOREID", DbType.String);
                        SqliteParameter pTenderId = new SqliteParameter("@TENDERTYPEID", DbType.String);
                        SqliteParameter pName = new SqliteParameter("@NAME", DbType.String);
                        SqliteParameter pFunction = new SqliteParameter("@FUNCTION", DbType.Int32);
                        SqliteParameter pCountingRequired = new SqliteParameter("@COUNTINGREQUIRED", DbType.String);
                        SqliteParameter pChangeTenderId = new SqliteParameter("@CHANGETENDERID", DbType.String);
                        SqliteParameter pAboveMinTenderId = new SqliteParameter("@ABOVEMINIMUMTENDERID", DbType.String);
                        SqliteParameter pMinChangeAmount = new SqliteParameter("@MINIMUMCHANGEAMOUNT", DbType.Decimal);
                        SqliteParameter pRoundingMethod = new SqliteParameter("@ROUNDINGMETHOD", DbType.Int32);
                        SqliteParameter pRounding = new SqliteParameter("@ROUNDING", DbType.Decimal);
                        SqliteParameter pAllowVoiding = new SqliteParameter("@ALLOWVOIDING", DbType.Int16);
                        SqliteParameter pAllowOverTender = new SqliteParameter("@ALLOWOVERTENDER", DbType.Int16);
                        SqliteParameter pMaximumOverTenderAmount = new SqliteParameter("@MAXIMUMOVERTENDERAMOUNT", DbType.Decimal);
                        SqliteParameter pAllowUnderTender = new SqliteParameter("@ALLOWUNDERTENDER", DbType.Int16);
                        SqliteParameter pOpenDrawer = new SqliteParameter("@OPENDRAWER", DbType.Int16);
                        SqliteParameter pReturnAllowed = new SqliteParameter("@RETURNALLOWED", DbType.Int16);
                        SqliteParameter pValidOnMobilePos = new SqliteParameter("@VALIDONMOBILEPOS", DbType.Int16);
                        SqliteParameter pForeignCurrency = new SqliteParameter("@FOREIGNCURRENCY", DbType.Int16);

                        cmd.Parameters.Add(pStoreId);
                        cmd.Parameters.Add(pTenderId);
                        cmd.Parameters.Add(pName);
                        cmd.Parameters.Add(pFunction);
                        cmd.Parameters.Add(pCountingRequired);
                        cmd.Parameters.Add(pChangeTenderId);
                        cmd.Parameters.Add(pAboveMinTenderId);
                        cmd.Parameters.Add(pMinChangeAmount);
                        cmd.Parameters.Add(pRoundingMethod);
                        cmd.Parameters.Add(pRounding);
                        cmd.Parameters.Add(pAllowVoiding);
                        cmd.Parameters.Add(pAllowOverTender);
                        cmd.Parameters.Add(pMaximumOverTenderAmount);
                        cmd.Parameters.Add(pAllowUnderTender);
                        cmd.Parameters.Add(pOpenDrawer);
                        cmd.Parameters.Add(pReturnAllowed);
                        cmd.Parameters.Add(pValidOnMobilePos);
                        cmd.Parameters.Add(pForeignCurrency);

                        // Prepared once before the loop. Each iteration only overwrites Values on
                        // the same parameter objects.
                        cmd.Prepare();

                        foreach (var rec in storeTenderTypes)
                        {
                            // Only Del equal to true triggers removal by the record's Si and Tti,
                            // which are the values otherwise bound to STOREID and TENDERTYPEID.
                            // The continue keeps the record from being reinserted.
                            if (rec.Del == true)
                            {
                                Delete(rec.Si, rec.Tti, conn);
                                continue;
                            }

                            // Every one of the 18 parameters is set on each pass, so fields from
                            // the previous record cannot leak into this one.
                            pStoreId.Value = rec.Si;
                            pTenderId.Value = rec.Tti;
                            pName.Value = rec.Nam;
                            pFunction.Value = rec.Fun;
                            pCountingRequired.Value = rec.Cr;
                            pChangeTenderId.Value = rec.CTI;
                            pAboveMinTenderId.Value = rec.AMTI;
                            pMinChangeAmount.Value = rec.MCA;
                            pRoundingMethod.Value = rec.RM;
                            pRounding.Value = rec.Rou;
                            pAllowVoiding.Value = rec.AV;
                            pAllowOverTender.Value = rec.AOT;
                            pMaximumOverTenderAmount.Value = rec.MOTA;
                            pAllowUnderTender.Value = rec.AUT;
                            pOpenDrawer.Value = rec.OD;
                            pReturnAllowed.Value = rec.RA;
                            pValidOnMobilePos.Value = rec.VOMP;
                            pForeignCurrency.Value = rec.FC;

                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Matches on both STOREID and TENDERTYPEID, so other tender types of the same store are
        /// untouched. It runs on the caller's connection to stay within Save's transaction.
        /// </summary>
        private void Delete(string storeId, string tendertypeId, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from STORETENDERTYPE where STOREID = @STOREID AND TENDERTYPEID = @TENDERTYPEID ";
                cmd.Parameters.Add(new SqliteParameter("@STOREID", DbType.String) { Value = storeId });
                cmd.Parameters.Add(new SqliteParameter("@TENDERTYPEID", DbType.String) { Value = tendertypeId });
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// The column list and VALUES placeholders are in the same order as the parameters in Save.
        /// A row conflicting on a table unique key is replaced, so re-imports overwrite instead of
        /// failing.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO STORETENDERTYPE(
        STOREID,
        TENDERTYPEID,
        NAME ,
        FUNCTION,
        COUNTINGREQUIRED,
        CHANGETENDERID,
        ABOVEMINIMUMTENDERID,
        MINIMUMCHANGEAMOUNT,
        ROUNDINGMETHOD,
        ROUNDING,
        ALLOWVOIDING,
        ALLOWOVERTENDER,
        MAXIMUMOVERTENDERAMOUNT,
        ALLOWUNDERTENDER,
        OPENDRAWER,
        RETURNALLOWED,
        VALIDONMOBILEPOS,
        FOREIGNCURRENCY) 
VALUES( @STOREID,
        @TENDERTYPEID,
        @NAME ,
        @FUNCTION,
        @COUNTINGREQUIRED,
        @CHANGETENDERID,
        @ABOVEMINIMUMTENDERID,
        @MINIMUMCHANGEAMOUNT,
        @ROUNDINGMETHOD,
        @ROUNDING,
        @ALLOWVOIDING,
        @ALLOWOVERTENDER,
        @MAXIMUMOVERTENDERAMOUNT,
        @ALLOWUNDERTENDER,
        @OPENDRAWER,
        @RETURNALLOWED,
        @VALIDONMOBILEPOS,
        @FOREIGNCURRENCY)
";
    }
}
