/*
 * Declares how a connection creates SQLite commands from command text.
 */
namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    public interface IConnection
    {
        Mono.Data.Sqlite.SqliteCommand CreateCommand(string commandText);
    }
}
