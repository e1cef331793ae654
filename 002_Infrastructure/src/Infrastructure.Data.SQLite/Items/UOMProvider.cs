using System;
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Mono.Data.Sqlite;

namespace Infrastructure.Data.SQLite.Items {
    // Item UOM
    // Variable Name	Data Type	Required	Key	Nullable	Comments
    // ID	            nvarchar(10)    Y           Y	        N
    // DESCRIPTION	    nvarchar(20)    Y	        N	        N
    // SHORTDESCRIPTION	nvarchar(5)	    Y	        N	        N
    // UNITDECIMALS	    int	            Y	        N	        N	        [Controler 0=Integer, 1=Decimal display]
    // PROFILEID	    nvarchar(10)    Y           Y	        Y

    class UOMProvider : DataProvider
    {
        private const string TableName = "UNITOFMEASURE";

        public UOMProvider()
        { }

        /// <summary>
        /// The casts assume these columns are never NULL; a DBNull value in any of them throws
        /// InvalidCastException.
        /// </summary>
        private static UnitOfMeasure UOMPopulator(IDataReader dr) {
            return new UnitOfMeasure((string)dr["ID"]) { // Primary key, no Setter
                Description = (string)dr["DESCRIPTION"],
                ShortDescription = (string)dr["SHORTDESCRIPTION"],
                NumberOfDecimals = dr.GetInt32(dr.GetOrdinal("UNITDECIMALS"))
            };
        }

        public UnitOfMeasure Get(Connection connection, string id) {
            using (var cmd = connection.CreateCommand("select * from UNITOFMEASURE where ID=@Id")) {
                cmd.Parameters.Add(new SqliteParameter("@Id", DbType.String) { Value = id });
                var list = GetList(connection, cmd, UOMPopulator);
                // Returns null when no row has this ID. ID is the key, so at most one row is
                // expected.
                return list.Count > 0 ? list[0] : null;
            }
        }
    }
}
