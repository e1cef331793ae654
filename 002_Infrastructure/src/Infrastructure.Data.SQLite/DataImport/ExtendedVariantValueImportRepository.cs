/*
 * Keeps the EXTENDEDVARIANTVALUES table in step with imported variant values. DeleteAll clears the
 * table. Save upserts each entry, in one transaction, through a prepared INSERT OR REPLACE.
 * Entries flagged Del go to the private Delete, which removes rows matching item, dimension, code
 * and value on the same connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using DordaVia.Contracts.Data.POS;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class ExtendedVariantValueImportRepository
    {
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from EXTENDEDVARIANTVALUES", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// The six columns are paired by position with the VALUES parameters. A row that clashes
        /// with a unique constraint is replaced instead of rejected.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO EXTENDEDVARIANTVALUES(ITEMID, 
        DIMENSION,CODE ,VALUE,LOGICALORDER,ISDELETED) 
VALUES(@ITEMID,@DIMENSION,@CODE,@VALUE,@LOGICALORDER,@ISDELETED)
";


        /// <summary>
        /// Null or empty input returns early. Entries apply in list order within a single
        /// transaction that is committed at the end.
        /// </summary>
        public void Save(List<ExtendedVariantValue> extendedVariantValues)
        {
            if (extendedVariantValues == null || extendedVariantValues.Count == 0) return;

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        var pIt = new SqliteParameter("@ITEMID", DbType.String);
                        var pDim = new SqliteParameter("@DIMENSION", DbType.String);
                        var pCo = new SqliteParameter("@CODE", DbType.String);
                        var pVal = new SqliteParameter("@VALUE", DbType.String);
                        var pLO = new SqliteParameter("@LOGICALORDER", DbType.Int32);
                        // ISDELETED is bound as Int16 and filled from the entry's Del flag.
                        var pDel = new SqliteParameter("@ISDELETED", DbType.Int16);


                        cmd.Parameters.Add(pIt);
                        cmd.Parameters.Add(pDim);
                        cmd.Parameters.Add(pCo);
                        cmd.Parameters.Add(pVal);
                        cmd.Parameters.Add(pLO);
                        cmd.Parameters.Add(pDel);
                        cmd.Prepare();

                        foreach (ExtendedVariantValue entry in extendedVariantValues)
                        {
                            if (entry.Del)
                            {
                                Delete(entry.It, entry.Dim, entry.Co, entry.Val, conn);
                                continue;
                            }
                            pIt.Value = entry.It;
                            pDim.Value = entry.Dim;
                            pCo.Value = entry.Co;
                            pVal.Value = entry.Val;
                            pLO.Value = entry.LO;
                            // Only entries whose Del is false reach this line, so ISDELETED is
                            // always written from a false flag.
                            pDel.Value = entry.Del;
                            

                            cmd.ExecuteNonQuery();
                        }
                        // If any statement throws, the uncommitted transaction is rolled back when
                        // it is disposed.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }


        /// <summary>
        /// LOGICALORDER is not part of the match, so every row sharing the four fields is removed
        /// whatever its order. A null in any of the four never matches under SQL equality, so such
        /// an entry deletes nothing.
        /// </summary>
        private void Delete(string itemId,string Dimension, string Code,string Value,SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from EXTENDEDVARIANTVALUES where ItemId = @ITEMID AND DIMENSION=@DIMENSION AND CODE  = @CODE AND VALUE  = @VALUE ";
                cmd.Parameters.Add(new SqliteParameter("@ITEMID", DbType.String) { Value = itemId });
                cmd.Parameters.Add(new SqliteParameter("@DIMENSION", DbType.String) { Value = Dimension });
                cmd.Parameters.Add(new SqliteParameter("@CODE", DbType.String) { Value = Code });
                cmd.Parameters.Add(new SqliteParameter("@VALUE", DbType.String) { Value = Value });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
