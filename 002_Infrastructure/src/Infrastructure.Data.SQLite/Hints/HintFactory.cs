/*
 * Maps the current row of a data reader onto a Hint, reading the staff id as text and the hint
 * type and remaining show count as integers.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hints;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hints
{
    public class HintFactory
    {
        internal static class FieldNames
        {
            public const string STAFFID = "STAFFID";
            public const string HINTTYPE = "HINTTYPE";
            public const string SHOWCOUNTLEFT = "SHOWCOUNTLEFT";
        }

        public Hint BuildEntity(IDataReader reader)
        {
            // The stored integer is cast straight to Hint.HintTypes with no range check, so a
            // value the enum does not define still yields a Hint.
            return new Hint()
            {
                StaffId = reader["STAFFID"].ToString(),
                HintType = (Hint.HintTypes)reader.GetInt32(reader.GetOrdinal("HINTTYPE")),
                ShowCountLeft = reader.GetInt32(reader.GetOrdinal("SHOWCOUNTLEFT"))
            };
        }
    }
}
