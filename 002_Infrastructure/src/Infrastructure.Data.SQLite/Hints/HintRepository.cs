/*
 * Stores per-staff hint state in the HINTS table, keyed by staff id and hint type, together with
 * how many more times the hint is shown. Each call opens and disposes its own Connection. Saving
 * uses INSERT OR REPLACE, so a second save for the same staff member and hint type overwrites the
 * earlier row, provided the table has a unique key on those columns.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hints;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hints
{
    public class HintRepository : IHintRepository
    {
        private static readonly string getHintCommandText = "SELECT * FROM HINTS WHERE STAFFID = @STAFFID AND HINTTYPE = @HINTTYPE";
        private static readonly string saveHintCommandText =
            "INSERT OR REPLACE INTO HINTS (STAFFID, HINTTYPE, SHOWCOUNTLEFT) VALUES (@STAFFID, @HINTTYPE, @SHOWCOUNTLEFT)";
        private static readonly string deleteHintsCommandText = "DELETE FROM HINTS WHERE STAFFID = @STAFFID";

        public Hint GetHint(string staffId, Hint.HintTypes hintType)
        {
            using (var connection = new Connection())
            using (SqliteCommand cmd = connection.CreateCommand(getHintCommandText))
            {
                cmd.Parameters.Add(new SqliteParameter("@STAFFID", DbType.String) { Value = staffId });
                // The hint type is stored as the integer value of its enum, so renumbering the
                // enum would make saved rows read as other hint types.
                cmd.Parameters.Add(new SqliteParameter("@HINTTYPE", DbType.Int32) { Value = (int)hintType });
                using (var reader = cmd.ExecuteReader())
                {
                    // Returns null when no row matches; if several rows match, only the first one
                    // is read.
                    return reader.Read() ? new HintFactory().BuildEntity(reader) : null;
                }
            }
        }

        public void SaveHint(Hint hint)
        {
            using (var connection = new Connection())
            using (SqliteCommand cmd = connection.CreateCommand(saveHintCommandText))
            {
                cmd.Parameters.Add(new SqliteParameter("@STAFFID", DbType.String) { Value = hint.StaffId });
                cmd.Parameters.Add(new SqliteParameter("@HINTTYPE", DbType.Int32) { Value = (int)hint.HintType });
                cmd.Parameters.Add(new SqliteParameter("@SHOWCOUNTLEFT", DbType.Int32) { Value = hint.ShowCountLeft });
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteHints(string staffId)
        {
            using (var connection = new Connection())
            using (SqliteCommand cmd = connection.CreateCommand(deleteHintsCommandText))
            {
                cmd.Parameters.Add(new SqliteParameter("@STAFFID", DbType.String) { Value = staffId });
                // Removes every hint row of the staff member, for all hint types at once.
                cmd.ExecuteNonQuery();
            }
        }
    }
}
