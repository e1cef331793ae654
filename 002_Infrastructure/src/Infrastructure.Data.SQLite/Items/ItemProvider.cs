/*
 * Reads retail items from the local ITEM table into RetailItem objects through the inherited
 * GetList, using either a full row populator or one that fills only ID and description. Get
 * enriches its single result with the complete unit of measure, variants and per-item units, taken
 * from three other providers on the same connection. Search builds its SQL from the words of the
 * query and then moves closer description matches to the front.
 */
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Items.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace Infrastructure.Data.SQLite.Items
{
    class ItemProvider : DataProvider
    {
        private const string TableName = "ITEM";

        public ItemProvider() : base()
        {
        }

        /// <summary>
        /// Maps every column of a row; each column read with a direct string cast must hold text,
        /// because a DBNull value makes the cast throw. UnitOfMeasure here is only a stub holding
        /// the UOMID, which Get later replaces.
        /// </summary>
        private static RetailItem ItemPopulatorDetails(IDataReader dr)
        {
            RetailItem item = new RetailItem((string)dr["ID"]);
            item.Description = (string)dr["DESCRIPTION"];            
            // Strips everything from a '<' to the next '>' or to the end of the text, collapses
            // each run of three CRLF pairs into one newline, then trims, so '<b>Red</b> shirt'
            // becomes 'Red shirt'.
            item.Detail = Regex.Replace(
                                Regex.Replace((string)dr["DETAIL"], @"<[^>]*(>|$)", string.Empty),
                                @"\r\n\r\n\r\n", Environment.NewLine).Trim();            
            item.UnitOfMeasure = new UnitOfMeasure((string)dr["UOMID"]);

            item.ZeroPriceValid = SqliteHelper.ToBool(dr["ZEROPRICEVALID"]);
            // The column stores the negative flag, so it is inverted: NODISCOUNTALLOWED true
            // yields DiscountAllowed false.
            item.DiscountAllowed = !SqliteHelper.ToBool(dr["NODISCOUNTALLOWED"]);
            item.MustKeyInPrice = SqliteHelper.ToBool(dr["KEYINGINPRICE"]);
            item.MustKeyInQty = SqliteHelper.ToBool(dr["KEYINGINQTY"]);
            item.MustKeyInComment = SqliteHelper.ToBool(dr["MUSTKEYINCOMMENT"]);
            item.ScaleItem = SqliteHelper.ToBool(dr["SCALEITEM"]);
            item.BlockedDate = dr.GetDateTime(dr.GetOrdinal("DATEBLOCKED"));
            item.Blocked = SqliteHelper.ToBool(dr["BLOCKEDONPOS"]);
            item.ActivateDate = dr.GetDateTime(dr.GetOrdinal("DATETOACTIVATEITEM"));
            item.TaxGroupId = (string)dr["TAXITEMGROUPID"];

            item.CrossSellingExists = SqliteHelper.ToBool(dr["CROSSSELLINGEXISTS"]);            

            item.UnitPrice = dr.GetDecimal(dr.GetOrdinal("UNITPRICE"));

            return item;
        }

        private static RetailItem ItemPopulatorBasic(IDataReader dr)
        {
            RetailItem item = new RetailItem((string)dr["ID"]);
            item.Description = (string)dr["DESCRIPTION"];

            return item;
        }



        /// <summary>
        /// Uses only the first matching row and returns an UnknownItem rather than null when
        /// nothing matches. A non-empty uomId overrides the item's stored UOMID, so the item can be
        /// loaded in a unit other than its default.
        /// </summary>
        public RetailItem Get(Connection connection, string itemId, string uomId = "")
        {
            using (Mono.Data.Sqlite.SqliteCommand cmd = connection.CreateCommand("select * from " + TableName + " where ID=@Id"))
            {
                cmd.Parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@Id", DbType.String) { Value = itemId });

                List<RetailItem> list = GetList(connection, cmd, ItemPopulatorDetails);

                if (list.Count > 0)
                {
                    UOMProvider uomService = new UOMProvider();

                    if (string.IsNullOrEmpty(uomId))
                    {
                        list[0].UnitOfMeasure = uomService.Get(connection, list[0].UnitOfMeasure.Id);
                    }
                    else
                    {
                        list[0].UnitOfMeasure = uomService.Get(connection, uomId);
                    }

                    VariantProvider variantService = new VariantProvider();
                    list[0].Variants = variantService.GetItemVariants(connection, list[0].Id);

                    ItemUnitOfMeasureProvider itemUnitOfMeasureService = new ItemUnitOfMeasureProvider();
                    list[0].ItemUnitOfMeasures = itemUnitOfMeasureService.GetAllForItem(connection, list[0].Id);
                    
                    return list[0];
                }
                else
                {
                    return new UnknownItem();
                }
            }
        }
        
        /// <summary>
        /// Returns at most 500 items ordered by description; loadDetails chooses the populator, and
        /// none of Get's extra lookups are made.
        /// </summary>
        public List<RetailItem> GetFirst500(Connection connection, bool loadDetails)
        {
            using (Mono.Data.Sqlite.SqliteCommand cmd = connection.CreateCommand("Select * From ITEM Order by Description limit 500"))
            {
                if (loadDetails)
                {
                    return GetList(connection, cmd, ItemPopulatorDetails);
                }
                else
                {
                    return GetList(connection, cmd, ItemPopulatorBasic);
                }
            }
        }        

        /// <summary>
        /// Every space-separated word must appear in the description, or the whole string must
        /// prefix the ID. For 'cola zero' this matches 'Coca Cola Zero', 'Zero Cola', and any ID
        /// starting with 'cola zero'.
        /// </summary>
        public List<RetailItem> Search(Connection connection, string searchString)
        {
            string[] searchKeys = searchString.Split(' ');

            if (searchKeys.Any() == false)
                return new List<RetailItem>();

            var parameters = new List<Mono.Data.Sqlite.SqliteParameter>();

            var cmdText = "Select * From ITEM where (DESCRIPTION like @Key0";
            parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@Key0", DbType.String) { Value = "%" + searchKeys[0] + "%" });

            for (int i = 1; i < searchKeys.Count(); i++)
            {
                if (!string.IsNullOrEmpty(searchKeys[i]))
                {
                    cmdText = cmdText + " AND " +
                         "DESCRIPTION like @Key" + i;
                    parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@Key" + i, DbType.String) { Value = "%" + searchKeys[i] + "%" });
                }              
            }
            
            // The limit applies before the reordering below, so only these first 100 rows by
            // description can be promoted.
            cmdText = cmdText + ") or ID like @SearchId order by DESCRIPTION limit 100";
            parameters.Add(new Mono.Data.Sqlite.SqliteParameter("@SearchId", DbType.String) { Value = searchString + "%" });

            List<RetailItem> list;
            using (Mono.Data.Sqlite.SqliteCommand cmd = connection.CreateCommand(cmdText))
            {
                foreach (var parameter in parameters)
                {
                    cmd.Parameters.Add(parameter);
                }

                list = GetList(connection, cmd, ItemPopulatorBasic);
            }

            // Promotes items whose description, with whitespace removed and lowercased, contains
            // the compacted search string. 'Coca Cola Zero' gives 'cocacolazero', which contains
            // 'colazero', so it moves ahead of 'Zero Cola'; promoted items keep their description
            // order.
            string shortString = Regex.Replace(searchString, @"\s", "");

            var orderingItemIdList = new List<RetailItem>();

            foreach (var itemRel in list)
            {
                if (Regex.Replace(itemRel.Description, @"\s", "").ToLower().Contains(shortString.ToLower()))
                {
                    orderingItemIdList.Add(itemRel);
                }
            }

            if (orderingItemIdList.Count > 0)
            {
                foreach (var item in orderingItemIdList)
                {
                    list.Remove(item);
                }

                list.InsertRange(0, orderingItemIdList);
            }

            return list;
        }

    }
}
