/*
 * Mirrors SystemSettings key/value records into the SYSTEMSETTINGS table. Save upserts or deletes
 * each record by ID inside one transaction using a prepared statement. DeleteAll clears the table
 * on its own connection but keeps one reserved ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class SystemSettingsImportRepository
    {
        public void DeleteAll()
        {
            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // Only rows whose ID differs from the literal TrialLicense are removed. With rows
                // TrialLicense and X present, X is deleted and TrialLicense survives.
                using (SqliteCommand cmd = new SqliteCommand(string.Format("delete from SYSTEMSETTINGS where ID <> '{0}'", "TrialLicense"), conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close(); 
            }
        }

        public void Save(List<DordaVia.Contracts.Data.POS.SystemSettings> settings)
        {
            // A null or empty list returns without touching the database.
            if (settings == null || settings.Count == 0) return;

            using (SqliteConnection conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (SqliteTransaction transaction = conn.BeginTransaction())
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sqlInsert;

                        SqliteParameter pID = new SqliteParameter("@ID", DbType.String);
                        SqliteParameter pVALUE = new SqliteParameter("@VALUE", DbType.String);
                   
                        cmd.Parameters.Add(pID);
                        cmd.Parameters.Add(pVALUE);
                  
                        cmd.Prepare();

                        foreach (var rec in settings)
                        {
                            // Del true deletes the setting by Id and skips the insert. Any other
                            // Del value stores Val under Id.
                            if (rec.Del == true)
                            {
                                Delete(rec.Id, conn);
                                continue;
                            }

                            pID.Value = rec.Id;
                            pVALUE.Value = rec.Val;
                                             
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        private void Delete(string Id, SqliteConnection conn)
        {
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "delete from SYSTEMSETTINGS where ID = @ID";
                cmd.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id });
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Replaces an existing row with the same ID when ID carries a unique constraint, so a
        /// setting is updated in place.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO SYSTEMSETTINGS(ID ,VALUE)  
VALUES(@ID, @VALUE)
";
    }
}
