using System.Data;
using Mono.Data.Sqlite;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    public class TerminalImportRepository
    {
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

                        var terminalId = new SqliteParameter("@ID", DbType.String);
                        var description = new SqliteParameter("@NAME", DbType.String);
                        var description2 = new SqliteParameter("@STOREID", DbType.String);
                        var description3 = new SqliteParameter("@EXITAFTEREACHTRANSACTION", DbType.Boolean);
                        var description4 = new SqliteParameter("@AUTOLOGOFFTIMEOUT", DbType.Int32);
                        var description5 = new SqliteParameter("@EFTSTOREID", DbType.String);
                        var description7 = new SqliteParameter("@SFTTERMINALID", DbType.String);
                        var description8 = new SqliteParameter("@HARDWAREPROFILE", DbType.String);
                        var description9 = new SqliteParameter("@VISUALPROFILE", DbType.String);
                        var description10 = new SqliteParameter("@FUNCTIONALITYPROFILE", DbType.String);
                        var description11 = new SqliteParameter("@LICENSE", DbType.String);
                        var description12 = new SqliteParameter("@TERMINALTYPE", DbType.Int32);
                        var description13 = new SqliteParameter("@HOSPTYPEFILTER", DbType.String); 
                        var description14 = new SqliteParameter("@DEFAULTHOSPTYPE", DbType.String);
                        var description15 = new SqliteParameter("@AUTOLOGOFFAFTERMIN", DbType.Int32);

                        command.Parameters.Add(terminalId);
                        command.Parameters.Add(description);
                        command.Parameters.Add(description2);
                        command.Parameters.Add(description3);
                        command.Parameters.Add(description4);
                        command.Parameters.Add(description5);
                        command.Parameters.Add(description7);
                        command.Parameters.Add(description8);
                        command.Parameters.Add(description9);
                        command.Parameters.Add(description10);
                        command.Parameters.Add(description11);
                        command.Parameters.Add(description12);
                        command.Parameters.Add(description13);
                        command.Parameters.Add(description14);
                        command.Parameters.Add(description15);
                        command.Prepare();

                        foreach (var item in terminals)
                        {
                            if (item.Del)
                            {
                                Delete(item.Id, conn);
                                continue;
                            }

                            terminalId.Value = item.Id;
                            description.Value = item.Na;
                            description2.Value = item.Si;
                            description3.Value = item.eaet;
                            description4.Value = item.aloto;
                            description5.Value = item.EFSI;
                            description7.Value = item.sftTI;
                            description8.Value = item.HP;
                            description9.Value = item.VP;
                            description10.Value = item.FP;
                            description9.Value = item.VP;
                            description11.Value = "";
                            description12.Value = item.TT;
                            description13.Value = item.HTF;
                            description14.Value = item.DHT;
                            description15.Value = item.ALogOff;
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                conn.Close();
            }
        }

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
