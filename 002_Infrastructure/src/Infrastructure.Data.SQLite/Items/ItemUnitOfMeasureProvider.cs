/*
 * Loads the unit-of-measure rows defined for one item from ITEMUNITOFMEASURE, each mapped to an
 * ItemUnitOfMeasure keyed by its CODE; ItemProvider.Get attaches this list to the item it returns.
 */
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Infrastructure.Data.SQLite.Items
{
    class ItemUnitOfMeasureProvider : DataProvider
    {
        private const string TableName = "ITEMUNITOFMEASURE";

        public ItemUnitOfMeasureProvider() : base()
        {
        }

        private static ItemUnitOfMeasure ItemUnitOfMeasurePopulator(IDataReader dr)
        {
            ItemUnitOfMeasure entity = new ItemUnitOfMeasure((string)dr["CODE"]);
            entity.ItemId = (string)dr["ITEMID"];
            // Convert.ToDecimal accepts the quantity whether SQLite hands it back as an integer or
            // a real.
            entity.QtyPerUnitOfMeasure = Convert.ToDecimal(dr["QTYPERUNITOFMEASURE"]);
            // These flags are turned into text before SqliteHelper.ToBool, unlike the raw values
            // ItemProvider passes.
            entity.CountAsOne = SqliteHelper.ToBool(dr["COUNTASONE"].ToString());
            entity.UomOrder = dr.GetInt32(dr.GetOrdinal("UOMORDER"));
            entity.Selection = SqliteHelper.ToBool(dr["SELECTION"].ToString());

            return entity;
        }

        public List<ItemUnitOfMeasure> GetAllForItem(Connection connection, string itemId)
        {
            using (Mono.Data.Sqlite.SqliteCommand cmd = connection.CreateCommand(
                "select * from " + TableName + " where ITEMID=@ItemId"))
            {
                cmd.Parameters.Add("@ItemId", DbType.String).Value = itemId;

                return GetList(connection, cmd, ItemUnitOfMeasurePopulator);
            }
        }        
    }
}
