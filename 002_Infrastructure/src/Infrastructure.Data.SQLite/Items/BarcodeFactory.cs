/*
 * Turns the current row of a data reader into a Barcode domain object, reading each column by the
 * upper-case names held in the nested constant class. Text columns go through ToString, so a
 * database null becomes an empty string. The blocked flag is converted through
 * SqliteHelper.ToBool.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items
{
    class BarcodeFactory
    {
        /// <summary>
        /// Expects the caller to have already advanced the reader to a row.
        /// </summary>
        public Barcode BuildEntity(IDataReader reader)
        {
            return new Barcode(reader[FieldNames.Barcode].ToString())
            {
                ItemId = reader[FieldNames.ItemId].ToString(),
                VariantId = reader[FieldNames.VariantId].ToString(),
                UnitOfMeasureId = reader[FieldNames.UnitOfMeasureId].ToString(),
                Blocked = SqliteHelper.ToBool(reader[FieldNames.Blocked]),
                Description = reader[FieldNames.Description].ToString()
            };
        }



        internal static class FieldNames
        {
            public const string Barcode = "BARCODE";
            public const string ItemId = "ITEMID";
            public const string VariantId = "VARIANTID";
            public const string UnitOfMeasureId = "UNITOFMEASUREID";
            public const string Blocked = "BLOCKED";
            public const string Description = "DESCRIPTION";
            public const string IsDeleted = "ISDELETED";
        }
    }

}
