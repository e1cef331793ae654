/*
 * Turns the current row of a PLU query into a PLUMenuRetailItem that holds a minimal RetailItem,
 * its Store and its position given by page id and page index.
 */
using System.Data;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items
{
    internal class PLUMenuItemFactory
    {
        internal static class FieldNames
        {
            public const string STOREID = "STOREID";
            public const string PAGEID = "PAGEID";
            public const string PAGEINDEX = "PAGEINDEX";
            public const string ITEMID = "ITEMID";
            public const string DESCRIPTION = "DESCRIPTION";
            public const string ITEMIMAGE = "ITEMIMAGE";
            public const string IsDeleted = "ISDELETED";
        }

        public PLUMenuRetailItem BuildEntity(IDataReader reader)
        {
            // TryParse leaves 0 when the text is not an integer: a DBNull column gives "" and so
            // 0, while "3" gives 3.
            int pageid = 0;
            int.TryParse(reader[FieldNames.PAGEID].ToString(), out pageid);
            int pageIndex = 0;
            int.TryParse(reader[FieldNames.PAGEINDEX].ToString(), out pageIndex);

            return new PLUMenuRetailItem
            {
                Item = new RetailItem(reader[FieldNames.ITEMID].ToString())
                {
                    Description = reader[FieldNames.DESCRIPTION].ToString(),
                    Images = new System.Collections.Generic.List<ItemImage>
                    {
                        new Domain.Items.ItemImage
                        {
                            // The image column is kept as text and always wrapped in a one-element
                            // list, so an empty or DBNull column still yields one ItemImage with
                            // an empty string.
                            Image = reader[FieldNames.ITEMIMAGE].ToString()
                        }
                    }
                },

                Store = new Domain.Terminals.Store(reader[FieldNames.STOREID].ToString()),
                PageId = pageid,
                PageIndex = pageIndex
            };
        }

    }
}
