/*
 * Builds a HospAction from the reader's current row: actionCode becomes the constructor argument
 * and description the Description, both through ToString, so a DBNull column gives an empty
 * string.
 */
using System;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Hospitality
{
    internal class HospActionFactory
    {
        internal static class FieldNames
        {
            public const String ActionCode = "actionCode";
            public const String Description = "description";
        }

        public HospAction BuildEntity(IDataReader reader)
        {
            return new HospAction(reader[FieldNames.ActionCode].ToString())
            {
                Description = reader[FieldNames.Description].ToString()
            };
        }
    }
}
