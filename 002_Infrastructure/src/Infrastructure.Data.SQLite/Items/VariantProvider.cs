using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Domain.Items;
using System.Data;
using Mono.Data.Sqlite;


namespace Infrastructure.Data.SQLite.Items
{
    // ItemVariantRegistration
    // Variable Name	    Data Type	Required	Key	Nullable	Comments
    // ITEMID	            nvarchar(20)Y	        Y	N
    // ORDER	            int	        Y	        Y	N
    // VARIANTID	        nvarchar(10)Y	        Y	N
    // DESCRIPTION	        nvarchar(10)Y	        N	N
    // VARIANTDIMENSION1	nvarchar(20)Y	        N	N
    // VARIANTDIMENSION2	nvarchar(20)Y	        N	N
    // VARIANTDIMENSION3	nvarchar(20)Y	        N	N
    // VARIANTDIMENSION4	nvarchar(20)Y	        N	N
    // VARIANTDIMENSION5	nvarchar(20)Y	        N	N
    // VARIANTDIMENSION6	nvarchar(20)Y	        N	N

    class VariantProvider : DataProvider
    {
        private const string TableName = "ITEMVARIANTREGISTRATION";

        public VariantProvider()
        { }

        /// <summary>
        /// Each dimension column is cast straight to string. A NULL in any of them throws
        /// InvalidCastException, so the table must keep them non-nullable, as the schema above
        /// lists.
        /// </summary>
        private static Variant VariantPopulator(IDataReader dr) {
            return new Variant((string)dr["VARIANTID"]) { // Required, no Setter
                VariantDimension1 = (string)dr["VARIANTDIMENSION1"],
                VariantDimension2 = (string)dr["VARIANTDIMENSION2"],
                VariantDimension3 = (string)dr["VARIANTDIMENSION3"],
                VariantDimension4 = (string)dr["VARIANTDIMENSION4"],
                VariantDimension5 = (string)dr["VARIANTDIMENSION5"],
                VariantDimension6 = (string)dr["VARIANTDIMENSION6"]
            };
        }

        public List<Variant> GetItemVariants(Connection connection, string itemId) {
            // The query has no ORDER BY, so rows come back in SQLite's own order rather than by
            // the ORDER column.
            using (var cmd = connection.CreateCommand("select * from ITEMVARIANTREGISTRATION where ITEMID = @ItemId")) {
                cmd.Parameters.Add("@ItemId", DbType.String).Value = itemId;
                return GetList(connection, cmd, VariantPopulator);
            }
        }

        /// <summary>
        /// Both ITEMID and VARIANTID must match. A missing variant gives null here, not a
        /// special-case object.
        /// </summary>
        public Variant Get(Connection connection, string itemId, string variantId) {
            using (var cmd = connection.CreateCommand("select * from ITEMVARIANTREGISTRATION where ITEMID = @ItemId and VARIANTID = @VariantId")) {
                cmd.Parameters.Add("@ItemId", DbType.String).Value = itemId;
                cmd.Parameters.Add("@VariantId", DbType.String).Value = variantId;
                var list = GetList(connection, cmd, VariantPopulator);
                return list.Count > 0 ? list[0] : null;
            }
        }
    }
}
