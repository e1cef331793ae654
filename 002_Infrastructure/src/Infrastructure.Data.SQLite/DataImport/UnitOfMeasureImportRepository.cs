/*
 * Applies imported unit-of-measure records to the UNITOFMEASURE table. DeleteAll clears the whole
 * table. Save works through a list in order inside one transaction, deleting entries flagged Del
 * and inserting or replacing the rest. A prepared insert command is reused with new parameter
 * values for each entry. Items flagged for deletion use a separate command on the same open
 * connection.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using System.Data.Common;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class UnitOfMeasureImportRepository
    {
        /// <summary>
        /// Removes every unit of measure; it opens and releases its own connection.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new Mono.Data.Sqlite.SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new Mono.Data.Sqlite.SqliteCommand("delete from UNITOFMEASURE", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        public void Save(List<UnitOfMeasure> unitOfMeasures)
        {
            // A null or empty list returns without touching the database.
            if (unitOfMeasures == null || unitOfMeasures.Count == 0)
                return;

            using (var conn = new Mono.Data.Sqlite.SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                // Nothing becomes permanent until Commit. If an exception leaves this block first,
                // the transaction is disposed uncommitted and its work is rolled back.
                using (var tr = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;
                        var paramID = new Mono.Data.Sqlite.SqliteParameter("@ID", System.Data.DbType.String);
                        var paramDESCRIPTION = new Mono.Data.Sqlite.SqliteParameter("@DESCRIPTION", System.Data.DbType.String);
                        var paramSHORTDESCRIPTION = new Mono.Data.Sqlite.SqliteParameter("@SHORTDESCRIPTION", System.Data.DbType.String);
                        var paramUNITDECIMALS = new Mono.Data.Sqlite.SqliteParameter("@UNITDECIMALS", System.Data.DbType.Int32);

                        command.Parameters.Add(paramID);
                        command.Parameters.Add(paramDESCRIPTION);
                        command.Parameters.Add(paramSHORTDESCRIPTION);
                        command.Parameters.Add(paramUNITDECIMALS);

                        // The statement is prepared once, and each loop pass only changes the four
                        // parameter values before executing it again.
                        command.Prepare();
                        foreach (var unitOfMeasure in unitOfMeasures)
                        {
                            // Entries are applied in list order, so the last one wins. A flagged
                            // entry for an Id followed by an ordinary one leaves that row present,
                            // and the reverse leaves it deleted.
                            if (unitOfMeasure.Del)
                            {
                                Delete(unitOfMeasure.Id, conn);
                                continue;
                            }
                                    
                            // Id, Des, SD and UD are copied to the ID, DESCRIPTION,
                            // SHORTDESCRIPTION and UNITDECIMALS columns.
                            paramID.Value = unitOfMeasure.Id;
                            paramDESCRIPTION.Value = unitOfMeasure.Des;
                            paramSHORTDESCRIPTION.Value = unitOfMeasure.SD;
                            paramUNITDECIMALS.Value = unitOfMeasure.UD;

                            try
                            {
                                command.ExecuteNonQuery();
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                        // Commit runs only after every entry has been applied.
                        tr.Commit();
                    }
                }
                conn.Close();
            }
        }

        private void Delete(string Id, Mono.Data.Sqlite.SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from UNITOFMEASURE where ID = @ID";
                command.Parameters.Add("@ID", System.Data.DbType.String).Value = Id;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// INSERT OR REPLACE removes any existing row that the new row conflicts with on a unique
        /// constraint, so sending an item again updates it instead of failing.
        /// </summary>
        private string sqlInsert = 
@"
INSERT OR REPLACE INTO UNITOFMEASURE(ID,DESCRIPTION ,SHORTDESCRIPTION ,UNITDECIMALS ) 
VALUES(@ID,@DESCRIPTION,@SHORTDESCRIPTION ,@UNITDECIMALS)
";
    }
}
