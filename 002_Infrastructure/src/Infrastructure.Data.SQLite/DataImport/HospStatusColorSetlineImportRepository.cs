/*
 * Keeps the local HospStatusColorSetline table in step with imported colour lines. Each line ties
 * a COLORSETID and a GUISTATUSNO to a back, border and font colour. Save upserts each entry
 * through one prepared five-parameter command inside a transaction. Entries flagged Del are routed
 * to Delete, which removes the row matching both COLORSETID and GUISTATUSNO. DeleteAll clears
 * every line of every set on its own connection and, in a full reload, has to run before Save.
 */
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using Mono.Data.Sqlite;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class HospStatusColorSetlineImportRepository
    {
        /// <summary>
        /// A clash on the row's key replaces the stored row, so re-importing set "C" status 4 with
        /// a new BACKCOLOR overwrites that one line.
        /// </summary>
        string sqlInsert = @"
INSERT OR REPLACE INTO HospStatusColorSetline(
        COLORSETID,
        GUISTATUSNO,
        BACKCOLOR,
        BORDERCOLOR,
        FONTCOLOR) 
VALUES( @COLORSETID,
        @GUISTATUSNO,
        @BACKCOLOR,
        @BORDERCOLOR,
        @FONTCOLOR)
";
        /// <summary>
        /// Removes all colour lines at once, without a transaction.
        /// </summary>
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("delete from HospStatusColorSetline", conn))
                    cmd.ExecuteNonQuery();
                conn.Close();
            }
        }

        public void Save(List<HospStatusColorSetline> hospStatusColorSetlines)
        {
            // A null or empty list is ignored before any connection is opened.
            if (hospStatusColorSetlines == null || hospStatusColorSetlines.Count == 0)
                return;

            using (SqliteConnection conn = new SqliteConnection(DB.SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        // The five parameters are built once and bound by name to the placeholders
                        // in sqlInsert; the loop only updates their values.
                        var paramId = new SqliteParameter("@COLORSETID", System.Data.DbType.String);
                        var paramGuiStatusNo = new SqliteParameter("@GUISTATUSNO", System.Data.DbType.String);
                        var paramBackColor = new SqliteParameter("@BACKCOLOR", System.Data.DbType.String);
                        var paramBorderColor = new SqliteParameter("@BORDERCOLOR", System.Data.DbType.Int16);
                        var paramFontColor = new SqliteParameter("@FONTCOLOR", System.Data.DbType.Int32);

                        cmd.Parameters.Add(paramId);
                        cmd.Parameters.Add(paramGuiStatusNo);
                        cmd.Parameters.Add(paramBackColor);
                        cmd.Parameters.Add(paramBorderColor);
                        cmd.Parameters.Add(paramFontColor);
                     
                        // Preparing once means a list of, say, 50 lines runs the same compiled
                        // statement 50 times.
                        cmd.Prepare();

                        foreach (var item in hospStatusColorSetlines)
                        {
                            // Only Id and Gsn are used for the delete; the colour fields of a
                            // flagged entry are ignored.
                            if (item.Del)
                            {
                                Delete(item.Id, item.Gsn, conn);
                                continue;
                            }

                            paramId.Value = item.Id;
                            paramGuiStatusNo.Value = item.Gsn;
                            paramBackColor.Value = item.Bc;
                            paramBorderColor.Value = item.Brc;
                            paramFontColor.Value = item.Fc;

                            cmd.ExecuteNonQuery();
                        }

                        // Every upsert is committed together here; an exception before this point
                        // leaves the transaction uncommitted, and disposing it rolls it back.
                        transaction.Commit();
                    }
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Removes the single line whose COLORSETID equals Id and whose GUISTATUSNO equals
        /// guiStatusId, on the connection Save already has open.
        /// </summary>
        private void Delete(string Id, int guiStatusId, SqliteConnection conn)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from HospStatusColorSetline where COLORSETID = @COLORSETID and GUISTATUSNO = @GUISTATUSNO";
                cmd.Parameters.Add(new SqliteParameter("@COLORSETID", Id));
                cmd.Parameters.Add(new SqliteParameter("@GUISTATUSNO", guiStatusId));
                cmd.ExecuteNonQuery();
            }
        }
    }
}
