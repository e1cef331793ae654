/*
 * Provides a second IItemRepository whose members each throw NotImplementedException when called,
 * so no item, price, stock, image or cross-sell data is returned through it. Any caller given this
 * repository must expect that exception from every member, including the price checks and the
 * stock lookup. Its only constructor takes a client security token string.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService;
using DordaVia.Contracts.Data;
using DordaViaServicePCL;
using Inventory = MelriVik.Mobile.POS.Core.Domain.Items.Inventory;
using ImageSize = MelriVik.Mobile.POS.Core.Domain.Items.ImageSize;
using RetailItem = MelriVik.Mobile.POS.Core.Domain.Items.RetailItem;
using UnitOfMeasure = MelriVik.Mobile.POS.Core.Domain.Items.UnitOfMeasure;
using Variant = MelriVik.Mobile.POS.Core.Domain.Items.Variant;
using Terminal = MelriVik.Mobile.POS.Core.Domain.Terminals.Terminal;

namespace Infrastructure.Data.WS.Items
{
    /// <summary>
    /// Implements the same interface as ItemRepository, so it can be supplied wherever an
    /// IItemRepository is expected.
    /// </summary>
    public class TrainingItemRepository : IItemRepository
    {
        /// <summary>
        /// Has the same signature as ItemRepository's token-taking constructor.
        /// </summary>
        public TrainingItemRepository(string clientSecurityToken)
        {
        }

        public RetailItem GetRetailItemById(string itemId, string uomId = "")
        {
            throw new NotImplementedException();
        }

        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            throw new NotImplementedException();
        }

        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            throw new NotImplementedException();
        }

        public RetailItem GetRetailItemByBarcode(string barcode, string uomId = "")
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> GetRetailItems(bool loadDetails)
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> GetRetailItemsByItemSearch(string searchString)
        {
            throw new NotImplementedException();
        }

        public ItemImage ImageGetByRetailItemId(string itemId, ImageSize imageSize)
        {
            throw new NotImplementedException();
        }

        public List<Inventory> RetailItemsInStockGet(string storeId, string terminalId, string itemId, string variantId, int arrivingInStockInDays)
        {
            throw new NotImplementedException();
        }

        public decimal RetailItemPriceCheck(RetailItem item, Terminal terminal)
        {
            throw new NotImplementedException();
        }

        public decimal RetailItemPriceCheckInTransaction(RetailItem item, RetailTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> RetailItemPriceCheck(List<RetailItem> items, Terminal terminal)
        {
            throw new NotImplementedException();
        }

        public List<RetailItem> RetailItemPriceCheckInTransaction(List<RetailItem> items, RetailTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public List<PLUMenuRetailItem> GetPLUMenuRetailItems()
        {
            throw new NotImplementedException();
        }

        public List<string> GetCrossSellRetailItemIds(string storeId, string itemId)
        {
            throw new NotImplementedException();
        }

        public List<Variant> GetVariantsByItemId(string itemId)
        {
            throw new NotImplementedException();
        }
    }
}
