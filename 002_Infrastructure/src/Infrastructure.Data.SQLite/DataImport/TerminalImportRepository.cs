/*
 * Writes terminal records into the local Terminal table and lets a license value be set on one
 * terminal later. Save takes a list of Terminal objects and, inside one transaction, either
 * upserts each by ID with a single prepared command or deletes the row when the item's Del flag is
 * set. Save always writes an empty LICENSE, so InsertLicenseKey must run after Save for that
 * terminal's license to remain. DeleteAll clears the table, and each public method opens and
 * closes its own connection.
 */
using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TerminalImportRepository
    {
        /// <summary>
        /// The fifteen columns here match the fifteen named parameters built in Save. Parameters
        /// bind by name, so adding a column needs four changes in step: this SQL, a parameter
        /// declaration, a Parameters.Add call and a value assignment in the loop. If the new row
        /// conflicts with an existing key, SQLite replaces the old row instead of failing.
        /// </summary>
        private string sqlInsert = @"
INSERT OR REPLACE INTO Terminal(
        ID,
        NAME,
        STOREID,
        EXITAFTEREACHTRANSACTION,
        AUTOLOGOFFTIMEOUT,
        EFTSTOREID,    
        SFTTERMINALID,    
        HARDWAREPROFILE,
        VISUALPROFILE,
        FUNCTIONALITYPROFILE,
        LICENSE,
        TERMINALTYPE,
        HOSPTYPEFILTER,
        DEFAULTHOSPTYPE,
        AUTOLOGOFFAFTERMIN) 
VALUES( @ID,
        @NAME,
        @STOREID,
        @EXITAFTEREACHTRANSACTION,
        @AUTOLOGOFFTIMEOUT,
        @EFTSTOREID,
        @SFTTERMINALID,       
        @HARDWAREPROFILE,
        @VISUALPROFILE,
        @FUNCTIONALITYPROFILE,
        @LICENSE,
        @TERMINALTYPE,
        @HOSPTYPEFILTER,
        @DEFAULTHOSPTYPE,
        @AUTOLOGOFFAFTERMIN)
";

        /// <summary>
        /// Removes every terminal row in a single statement on its own connection, outside any
        /// transaction Save might hold.
        /// </summary>
        public void DeleteAll()
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var cmd = new SqliteCommand("delete from Terminal", conn))
                {
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }

        public void Save(System.Collections.Generic.List<Terminal> terminals)
        {
            // A null or empty list returns before any connection is opened.
            if (terminals == null || terminals.Count == 0)
            {
                return;
            }

            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sqlInsert;

                        // Each parameter is created once with a DbType that tells the provider how
                        // to bind the value. The exit flag uses Boolean, the two timeouts and the
                        // terminal type use Int32, and the remaining parameters use String.
                        var terminalId = new SqliteParameter("@ID", DbType.String);
                        var paramName = new SqliteParameter("@NAME", DbType.String);
                        var paramStoreId = new SqliteParameter("@STOREID", DbType.String);
                        var paramExitAfterEachTransaction = new SqliteParameter("@EXITAFTEREACHTRANSACTION", DbType.Boolean);
                        var paramAutoLogOffTimeout = new SqliteParameter("@AUTOLOGOFFTIMEOUT", DbType.Int32);
                        var paramEftStoreId = new SqliteParameter("@EFTSTOREID", DbType.String);
                        var paramSftTerminalId = new SqliteParameter("@SFTTERMINALID", DbType.String);
                        var paramHardwareProfile = new SqliteParameter("@HARDWAREPROFILE", DbType.String);
                        var paramVisualProfile = new SqliteParameter("@VISUALPROFILE", DbType.String);
                        var paramFunctionalityProfile = new SqliteParameter("@FUNCTIONALITYPROFILE", DbType.String);
                        var description11 = new SqliteParameter("@LICENSE", DbType.String);
                        var paramTerminalType = new SqliteParameter("@TERMINALTYPE", DbType.Int32);
                        var paramHospTypeFilter = new SqliteParameter("@HOSPTYPEFILTER", DbType.String); 
                        var paramDefaultHospType = new SqliteParameter("@DEFAULTHOSPTYPE", DbType.String);
                        var paramAutoLogOffAfterMin = new SqliteParameter("@AUTOLOGOFFAFTERMIN", DbType.Int32);

                        command.Parameters.Add(terminalId);
                        command.Parameters.Add(paramName);
                        command.Parameters.Add(paramStoreId);
                        command.Parameters.Add(paramExitAfterEachTransaction);
                        command.Parameters.Add(paramAutoLogOffTimeout);
                        command.Parameters.Add(paramEftStoreId);
                        command.Parameters.Add(paramSftTerminalId);
                        command.Parameters.Add(paramHardwareProfile);
                        command.Parameters.Add(paramVisualProfile);
                        command.Parameters.Add(paramFunctionalityProfile);
                        command.Parameters.Add(description11);
                        command.Parameters.Add(paramTerminalType);
                        command.Parameters.Add(paramHospTypeFilter);
                        command.Parameters.Add(paramDefaultHospType);
                        command.Parameters.Add(paramAutoLogOffAfterMin);
                        // The command is prepared once; the loop only changes parameter values and
                        // executes again for each terminal.
                        command.Prepare();

                        foreach (var item in terminals)
                        {
                            // Deletes and upserts run in list order. For the same Id, an upsert
                            // followed by a Del item leaves no row, while a Del item followed by
                            // an upsert leaves the new row.
                            if (item.Del)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            terminalId.Value = item.Id;
                            paramName.Value = item.Na;
                            paramStoreId.Value = item.Si;
                            paramExitAfterEachTransaction.Value = item.eaet;
                            paramAutoLogOffTimeout.Value = item.aloto;
                            paramEftStoreId.Value = item.EFSI;
                            paramSftTerminalId.Value = item.sftTI;
                            paramHardwareProfile.Value = item.HP;
                            paramVisualProfile.Value = item.VP;
                            paramFunctionalityProfile.Value = item.FP;
                            paramVisualProfile.Value = item.VP;
                            // LICENSE is bound as an empty string for every saved terminal. Saving
                            // a terminal therefore clears any license it had, and InsertLicenseKey
                            // has to run afterwards.
                            description11.Value = "";
                            paramTerminalType.Value = item.TT;
                            paramHospTypeFilter.Value = item.HTF;
                            paramDefaultHospType.Value = item.DHT;
                            paramAutoLogOffAfterMin.Value = item.ALogOff;
                            command.ExecuteNonQuery();
                        }
                        // Commit is reached only after every item succeeds; if an exception leaves
                        // the loop, disposing the uncommitted transaction rolls back all of this
                        // call's writes.
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Sets LICENSE on the terminal with the given Id through an UPDATE, so nothing changes
        /// when that row does not exist yet. Null arguments are bound as empty strings. It uses its
        /// own connection and transaction, separate from Save.
        /// </summary>
        public void InsertLicenseKey(string Id, string license)
        {
            using (var conn = new SqliteConnection(SqliteHelper.DatabaseConnectionString()))
            {
                conn.Open();
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = "update Terminal set LICENSE = @LICENSE where ID = @ID";
                        command.Parameters.Add(new SqliteParameter("@LICENSE", DbType.String) { Value = license ?? string.Empty });
                        command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id ?? string.Empty });
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Runs on the caller's connection, which Save has open with its transaction still active,
        /// so the delete is part of the same batch of writes.
        /// </summary>
        private void Delete(string Id, SqliteConnection conn)
        {
            using (var command = conn.CreateCommand())
            {
                command.CommandText = "delete from Terminal where ID = @ID";
                command.Parameters.Add(new SqliteParameter("@ID", DbType.String) { Value = Id ?? string.Empty });
                command.ExecuteNonQuery();
            }
        }
    }
}
