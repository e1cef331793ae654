/*
 * Loads item master rows into the local SQLite ITEM table in bulk. Save walks the given list once
 * inside a single transaction on one connection. It upserts each item through one prepared
 * statement whose parameters are rebound for each row, and sends items flagged for deletion to
 * Delete on that same connection. DeleteAll clears the whole table with its own connection.
 * Calling it before Save therefore gives a full reload, while Save alone applies incremental
 * changes.
 */
using System.Collections.Generic;
using System.Data;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class ItemImportRepository
    {
        private string sqlInsert = @"
INSERT OR REPLACE INTO ITEM(ID,DESCRIPTION,DETAIL,PRODUCTGROUPID,UOMID,TAXITEMGROUPID,ZEROPRICEVALID,NODISCOUNTALLOWED,KEYINGINPRICE,
KEYINGINQTY,SCALEITEM,MUSTKEYINCOMMENT,DATEBLOCKED,BLOCKEDONPOS,DATETOACTIVATEITEM,CROSSSELLINGEXISTS,UNITPRICE) 
VALUES(@ID,@DESCRIPTION,@DETAIL,@PRODUCTGROUPID,@UOMID,@TAXITEMGROUPID,@ZEROPRICEVALID,@NODISCOUNTALLOWED,@KEYINGINPRICE,
@KEYINGINQTY,@SCALEITEM,@MUSTKEYINCOMMENT,@DATEBLOCKED,@BLOCKEDONPOS,@DATETOACTIVATEITEM,@CROSSSELLINGEXISTS,@UNITPRICE)
";

        /// <summary>
        /// Removes every ITEM row with one unfiltered statement. It opens and closes its own
        /// connection, so it is not part of any Save transaction and cannot be rolled back with
        /// one.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from Item", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<Item> items)
        {
            // A null or empty list returns before any connection is opened, so the table is not
            // touched.
            if (items == null || items.Count == 0)
                return;
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();

                // All upserts and deletes of the batch share this transaction. If any statement
                // throws, Commit is never reached and disposing the transaction rolls the whole
                // batch back, leaving the table as it was.
                using (SqliteTransaction trans = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;
                        // Parameters are created once and only their Value changes per item. The
                        // DbType hints (Int16 for flags, DateTime for dates, Decimal for the
                        // price) tell the provider how to bind each value.
                        SqliteParameter pId = new SqliteParameter("@ID", DbType.String);
                        SqliteParameter pDesc = new SqliteParameter("@DESCRIPTION", DbType.String);
                        SqliteParameter pDetails = new SqliteParameter("@DETAIL", DbType.String);
                        SqliteParameter pPId = new SqliteParameter("@PRODUCTGROUPID", DbType.String);

                        SqliteParameter pUOMId = new SqliteParameter("@UOMID", DbType.String);
                        SqliteParameter pTaxGroupId = new SqliteParameter("@TAXITEMGROUPID", DbType.String);
                        SqliteParameter pZeroInItPrice = new SqliteParameter("@ZEROPRICEVALID", DbType.Int16);
                        SqliteParameter pNoDiscountAllowed = new SqliteParameter("@NODISCOUNTALLOWED", DbType.Int16);
                        SqliteParameter pKeyInPrice = new SqliteParameter("@KEYINGINPRICE", DbType.Int32);
                        SqliteParameter pKeyInQty = new SqliteParameter("@KEYINGINQTY", DbType.Int32);

                        SqliteParameter pScaleItem = new SqliteParameter("@SCALEITEM", DbType.Int16);
                        SqliteParameter pMustKeyInComment = new SqliteParameter("@MUSTKEYINCOMMENT", DbType.Int16);
                        SqliteParameter pDtBlocked = new SqliteParameter("@DATEBLOCKED", DbType.DateTime);
                        SqliteParameter pBlockOnPOS = new SqliteParameter("@BLOCKEDONPOS", DbType.Int16);
                        SqliteParameter pDtActive = new SqliteParameter("@DATETOACTIVATEITEM", DbType.DateTime);

                        SqliteParameter pCrossSell = new SqliteParameter("@CROSSSELLINGEXISTS", DbType.Int16);
                        SqliteParameter pUnitPrice = new SqliteParameter("@UNITPRICE", DbType.Decimal);


                        cmd.Parameters.Add(pId);
                        cmd.Parameters.Add(pDesc);
                        cmd.Parameters.Add(pDetails);
                        cmd.Parameters.Add(pPId);

                        cmd.Parameters.Add(pUOMId);
                        cmd.Parameters.Add(pTaxGroupId);
                        cmd.Parameters.Add(pZeroInItPrice);
                        cmd.Parameters.Add(pNoDiscountAllowed);
                        cmd.Parameters.Add(pKeyInPrice);
                        cmd.Parameters.Add(pKeyInQty);

                        cmd.Parameters.Add(pScaleItem);
                        cmd.Parameters.Add(pMustKeyInComment);
                        cmd.Parameters.Add(pDtBlocked);
                        cmd.Parameters.Add(pBlockOnPOS);
                        cmd.Parameters.Add(pDtActive);

                        cmd.Parameters.Add(pCrossSell);
                        cmd.Parameters.Add(pUnitPrice);

                        // Preparing once lets SQLite compile the insert a single time and reuse it
                        // for every item in the loop.
                        cmd.Prepare();

                        foreach (Item item in items)
                        {
                            // Only Del equal to true deletes; every other item is upserted.
                            // Example: the list [A(Del=false), B(Del=true)] inserts or replaces A
                            // and then removes B. Items are handled in list order, so a later
                            // entry for the same Id wins.
                            if (item.Del == true)
                            {
                                // Delete runs on the same connection, and SQLite transactions
                                // belong to a connection, so this removal joins the open
                                // transaction.
                                Delete(item.Id, conn);
                            }
                            else
                            {
                                // Every parameter is reassigned on each row, so no value from the
                                // previous item carries over into this one.
                                pId.Value = item.Id;
                                pDesc.Value = item.Des;
                                pDetails.Value = item.Det;
                                pPId.Value = item.PId;

                                pUOMId.Value = item.Uom;
                                pTaxGroupId.Value = item.TIG;
                                pZeroInItPrice.Value = item.ZPV;
                                pNoDiscountAllowed.Value = item.NDA;
                                pKeyInPrice.Value = item.KiP;
                                pKeyInQty.Value = item.KiQ;

                                pScaleItem.Value = item.SI;
                                pMustKeyInComment.Value = item.MKC;
                                pDtBlocked.Value = item.DB;
                                pBlockOnPOS.Value = item.BoP;
                                pDtActive.Value = item.DtA;

                                pCrossSell.Value = item.CSE;
                                pUnitPrice.Value = item.UP;

                                cmd.ExecuteNonQuery();
                            }
                        }
                        // Commit runs only after the whole list has been processed.
                        trans.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Removes one item by Id with its own short-lived command. Deleting an Id that is not
        /// stored affects no rows and raises no error.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from Item where ID = @ID";
                cmd.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id });
                cmd.ExecuteNonQuery();
            }
        }
    }
}
