/*
 * Lists an item's stock per store; each row shows the store name, its address on one line and the
 * quantity on hand, coloured by availability. SetItems takes the inventory records and the store
 * list together, and binding looks up each record's store by StoreId in that list. The row count
 * follows the inventory list only, so a store without an inventory record gets no row.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using static Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class RetailItemStockAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// One row per entry; null until SetItems is called.
        /// </summary>
        private List<Inventory> items;
        /// <summary>
        /// Lookup table for store names and addresses. It must be non-null once items is set,
        /// because binding searches it for every row.
        /// </summary>
        private List<Store> stores;

        public RetailItemStockAdapter()
        {
        }

        public void SetItems(List<Inventory> items, List<Store> stores)
        {
            this.items = items;
            this.stores = stores;
            this.NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            var myHolder = holder as RetailItemStockViewHolder;
            if (item != null && myHolder != null)
            {
                // The custom format drops trailing zeros and, when not needed, the decimal point:
                // 5.50 shows as 5.5 and 3.0 as 3. Up to 29 decimal places are kept.
                var stockQty = item.QtyActualInventory.ToString("0.#############################");
                myHolder.ItemStock.Text = stockQty;
                // Only a positive quantity counts as in stock; zero or negative quantities get the
                // not-available colour.
                if (item.QtyActualInventory > 0)
                {
                    myHolder.ItemStock.SetTextColor(new Color(ContextCompat.GetColor(myHolder.ItemStock.Context, Resource.Color.item_stock_ok)));
                }
                else
                {
                    myHolder.ItemStock.SetTextColor(new Color(ContextCompat.GetColor(myHolder.ItemStock.Context, Resource.Color.item_stock_not_available)));
                }
                
                // The first store with a matching id wins, and later duplicates in the list are
                // ignored.
                var storeForInventory = stores.FirstOrDefault(x => x.Id == item.StoreId);
                
                // Name and address are written only when the store is found in the list.
                if (storeForInventory != null)
                {
                    myHolder.ItemTitle.Text = storeForInventory.Name;
                    // Joins street, postal code and city, separated by commas.
                    myHolder.ItemSubtitle.Text = $"{storeForInventory.Address.Address1}, {storeForInventory.Address.PostalCode}, {storeForInventory.Address.City}";    
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new RetailItemStockViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ItemRetailItemStock, parent, true));
        }

        public override int ItemCount => items == null ? 0 : items.Count;
    }
    
    /// <summary>
    /// Caches the three text views of a stock row so that binding does not search the layout again.
    /// </summary>
    public class RetailItemStockViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemTitle { get; private set; }
        
        public TextView ItemSubtitle { get; private set; }
        
        public TextView ItemStock { get; private set; }

        public RetailItemStockViewHolder(View itemView) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.itemRetailItemStockTitle);
            ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.itemRetailItemStockSubtitle);
            ItemStock = itemView.FindViewById<TextView>(Resource.Id.itemRetailItemStockStock);
        }
    }
}
