/*
 * Turns a web-service menu payload into the POS domain menu tree. The constructor keeps the whole
 * payload, whose lists (Prods, Items, Recipes, Deals, DealModifierGroups, ProductModifierGroups)
 * serve as lookup tables for every later call. BuildEntity walks one menu's nodes: group nodes
 * become MenuGroupNode trees built recursively, and node lines become MenuItemNode leaves. Each
 * leaf id is resolved against the lookup lists and mapped together with its modifier groups,
 * ingredients, units of measure and images. Lookups are linear FirstOrDefault scans with no
 * caching, so an id referenced twice yields two separate domain objects, and an id that is not
 * found yields null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using DordaVia.Contracts.Data;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Images;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Items;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Hospitality.Menus
{
    class MenuFactory
    {
        /// <summary>
        /// Shared lookup source for every Get method below; it is set once in the constructor, and
        /// all menus built by this instance resolve ids against the same payload.
        /// </summary>
        private readonly DordaVia.Contracts.Data.POS.Menu.MobilePOSMenu mobilePOSMenu;
        public MenuFactory(DordaVia.Contracts.Data.POS.Menu.MobilePOSMenu mobilePOSMenu)
        {
            this.mobilePOSMenu = mobilePOSMenu;
        }

        #region Build Menu DomainEntity

        /// <summary>
        /// Copies the menu header, then handles each top-level node. A node with ITN set is not
        /// wrapped in a group: its Lines are flattened straight into the menu's node list. For
        /// example, an ITN node with three lines plus one ordinary group gives three item nodes and
        /// at most one group node.
        /// </summary>
        public Menu BuildEntity(DordaVia.Contracts.Data.POS.Menu.Menu menu)
        {
            Menu domainMenu = new Menu(menu.Id);
            domainMenu.Description = menu.Des;
            domainMenu.ValidDescription = menu.VDes;
            domainMenu.DefaultMenu = menu.DefM;
            domainMenu.ValidationStartTime = menu.VST;
            domainMenu.ValidationEndTime = menu.VET;
            domainMenu.ValidationTimeWithinBounds = menu.TiWB;
            domainMenu.ValidationEndTimeAfterMidnight = menu.ETAM;
            domainMenu.OrderSequenceNumber = menu.OrdSeqNo;

            List<MenuNode>  domainMNodes = new List<MenuNode>();
            foreach(var node in menu.MenuNodes)
            {
                if(node.ITN)
                CreateItemNode(node.Lines,domainMNodes,domainMenu);
                else
                CreateGroupNode(node,domainMNodes,domainMenu);
            }

            domainMenu.MenuNodes = domainMNodes;

            return domainMenu;
        }

        /// <summary>
        /// Builds a group and recurses through MGN, so nesting depth follows the payload. Within a
        /// group, item nodes from Lines come first and subgroups after them.
        /// </summary>
        private void CreateGroupNode(DordaVia.Contracts.Data.POS.Menu.MenuNode menuNode, List<MenuNode> domainMNodes, Menu domainMenu)
        {
            MenuGroupNode mGroupNode = new MenuGroupNode(menuNode.Id);
            mGroupNode.Description = menuNode.Des;
            mGroupNode.DisplayOrder = menuNode.Ord;
            mGroupNode.ValidationStartTime = menuNode.VST;
            mGroupNode.ValidationEndTime = menuNode.VET;
            mGroupNode.ValidationTimeWithinBounds = menuNode.TiWB;
            mGroupNode.ValidationEndTimeAfterMidnight = menuNode.ETAM;
            mGroupNode.PriceGroup = menuNode.PG;
            mGroupNode.Image = MapToImageViews(menuNode.Img);

            mGroupNode.MenuNodes = new List<MenuNode>();
            // Lines are only read when ITN is false, so a nested group flagged ITN contributes
            // only its subgroups.
            if (menuNode.Lines.Count != 0 && !menuNode.ITN) // A Group is a Group of Items as well as a Group of SubGroups
                CreateItemNode(menuNode.Lines, mGroupNode.MenuNodes, domainMenu);
            if (menuNode.MGN.Count != 0)
                foreach (var node in menuNode.MGN)
                    CreateGroupNode(node, mGroupNode.MenuNodes, domainMenu);
     
            // An empty group is dropped. A group whose subgroups were all dropped is still added,
            // because the test checks MGN.Count and not the resulting child list.
            if((menuNode.Lines.Count != 0 && !menuNode.ITN) || menuNode.MGN.Count != 0) // Every node has to have at least 1 Item or Group
                domainMNodes.Add(mGroupNode);
        }

        /// <summary>
        /// Appends one MenuItemNode per line, in payload order. This happens even when the id is
        /// not found or the line type is not Product, Recipe or Deal; such nodes keep a null
        /// HospItem and get no description or image.
        /// </summary>
        private void CreateItemNode(List<DordaVia.Contracts.Data.POS.Menu.MenuNodeLine> menuNodeLines, List<MenuNode> domainMNodes, Menu domainMenu)
        {
            foreach (var node in menuNodeLines)
            {
                MenuItemNode mItemNode = new MenuItemNode(node.Id);
                if (node.NodeLineType == DordaVia.Contracts.Data.POS.Menu.NodeLineType.Product)
                {
                    // GetProduct also falls back to the Items list, so a Product line can resolve
                    // to a plain item.
                    var product = GetProduct(node.Id);
                    mItemNode.HospItem = product;
                    if (product != null)
                    {
                        // Stamps the owning menu id onto the freshly built item. Each lookup
                        // creates a new object, so this does not touch items used by other nodes.
                        mItemNode.HospItem.MenuId = domainMenu.Id;
                        // The first unit of measure in payload order becomes the default
                        // selection.
                        if (product.UnitOfMeasures.Count() > 0)
                            mItemNode.HospItem.UnitOfMeasure = product.UnitOfMeasures[0];
                    }
                }
                else if (node.NodeLineType == DordaVia.Contracts.Data.POS.Menu.NodeLineType.Recipe)
                {
                   mItemNode.HospItem = GetRecipe(node.Id);
                   if (mItemNode.HospItem != null)
                       mItemNode.HospItem.MenuId = domainMenu.Id;
                }
                else if (node.NodeLineType == DordaVia.Contracts.Data.POS.Menu.NodeLineType.Deal)
                {
                    mItemNode.HospItem = GetDeal(node.Id);
                    if (mItemNode.HospItem != null)
                        mItemNode.HospItem.MenuId = domainMenu.Id;
                }

                // The node's display text and picture come from the resolved item, using its first
                // image only.
                if(mItemNode.HospItem != null)
                {
                    mItemNode.Description = mItemNode.HospItem.Description;
                    if (mItemNode.HospItem.Images != null && mItemNode.HospItem.Images.Count > 0) 
                        mItemNode.Image = mItemNode.HospItem.Images[0];
                }
                domainMNodes.Add(mItemNode);
            }
        }

        /// <summary>
        /// Returns null when the id is not in Deals. Otherwise it returns the mapped deal with its
        /// lines, their items and their modifier groups.
        /// </summary>
        private Deal GetDeal(string idIn)
        {
            Deal deal = null;

            var dealWs = mobilePOSMenu.Deals.FirstOrDefault(i => i.Id == idIn);
            if (dealWs != null)
            {
                deal = MapToDeal(dealWs);
                deal.DealLines = GetDealLines(dealWs.Id, dealWs.DL);
            }
            return deal;
        }

        #region StaticData into DomainEntity

        /// <summary>
        /// Produces one DealLine per payload line, in order. Only the first image of each line is
        /// kept.
        /// </summary>
        private List<DealLine> GetDealLines(string idIn, List<DordaVia.Contracts.Data.POS.Menu.DealLine> dealLineWs)
        {
            List<DealLine> dealLineList = new List<DealLine>();

            foreach (var node in dealLineWs)
            {
                DealLine domainNode = new DealLine(node.Id);
                domainNode.Description = node.Des;
                domainNode.DefaultDealLineItemId = node.DefaultDealLineItemId;
                if (node.Img != null && node.Img.Count > 0)
                    domainNode.Image = MapToImageViews(node.Img[0]);
                domainNode.DealLineItems = GetDealLineItems(node.Id, node.DIts);
                domainNode.DealModifierGroups = GetDealModiferGroup(node.Id, node.DMG);
                       
                dealLineList.Add(domainNode);
            }
           
            return dealLineList;
        }

        /// <summary>
        /// Passing false for searchInDeals means a deal line item can resolve only to a product,
        /// item or recipe, never to another deal, which rules out deals nesting deals. An unmatched
        /// ItemId leaves DealLineHospItem null but the entry is still added.
        /// </summary>
        private List<DealLineItem> GetDealLineItems(string idIn, List<DordaVia.Contracts.Data.POS.Menu.DealLineItem> dliWs)
        {
            List<DealLineItem> dli = new List<DealLineItem>();

            foreach (DordaVia.Contracts.Data.POS.Menu.DealLineItem item in dliWs)
            {
                var hospItem = GetHospItem(item.ItemId, false);
                dli.Add(new DealLineItem(item.Id)
                {
                    DealLineHospItem = hospItem,
                    PriceAdjustment = item.PrAdj,
                    Description = item.Desc,
                });
            }

            return dli;
        }

        /// <summary>
        /// Only the Id of each incoming group is used. The group's contents are looked up in the
        /// shared DealModifierGroups table, and an entry is added even when that lookup fails.
        /// </summary>
        private List<Domain.Hospitality.Menus.DealModifierGroup> GetDealModiferGroup(string idIn, List<DordaVia.Contracts.Data.POS.Menu.DealModifierGroup> dmgWs)
        {
            List<Domain.Hospitality.Menus.DealModifierGroup> dmg = new List<Domain.Hospitality.Menus.DealModifierGroup>();
            
            foreach (var groupWs in dmgWs)
            {
                dmg.Add(GetDealModifer(groupWs.Id));
            }

            return dmg;
        }

        /// <summary>
        /// Always returns a group with a non-null DealModifiers list. If the id is unknown, the
        /// list stays empty and the selection limits and description keep their constructor
        /// defaults.
        /// </summary>
        private Domain.Hospitality.Menus.DealModifierGroup GetDealModifer(string idIn)
        {
            Domain.Hospitality.Menus.DealModifierGroup dealModifierGroup = new Domain.Hospitality.Menus.DealModifierGroup(idIn);
            dealModifierGroup.DealModifiers = new List<DealModifier>();

            var groupWs = mobilePOSMenu.DealModifierGroups.FirstOrDefault(i => i.Id == idIn);
            if (groupWs != null)
            {
                // The selection limits here pass through Convert.ToInt32, whereas product modifier
                // groups copy MaxS and MinS directly.
                dealModifierGroup.MaxSelection = Convert.ToInt32(groupWs.MaxS);
                dealModifierGroup.MinSelection = Convert.ToInt32(groupWs.MinS);
                dealModifierGroup.RequiredSelection = groupWs.RqS;
                dealModifierGroup.Description = groupWs.Des;
                foreach (DordaVia.Contracts.Data.POS.Menu.DealModifier dmw in groupWs.DM)
                {
                    var dModifier = new Domain.Hospitality.Menus.DealModifier(dmw.Id);
                    // GetItem returns null when the id matches no item, product or recipe, so Item
                    // may be null.
                    dModifier.Item = GetItem(dmw.ItemId);
                    dModifier.RequiredSelection = dmw.RqS;
                    dModifier.Price = dmw.Pri;
                    dModifier.MinQty = dmw.MinS;
                    dModifier.MaxQty = dmw.MaxS;
                    dModifier.Description = dmw.Desc;
                    // Deal modifiers always start unselected, while product modifiers start at the
                    // payload quantity.
                    dModifier.Qty = 0;
                    dModifier.OriginalQty = 0;
                    dModifier.GroupIdRO = dmw.DMGId;
                    dealModifierGroup.DealModifiers.Add(dModifier);
                }
            }
            return dealModifierGroup;
        }

        /// <summary>
        /// Returns null when the id is not in Recipes. It relies on the Recipe constructor
        /// providing a RecipeLines list, since it calls Add on it directly. All of the recipe's
        /// product modifier groups are placed on one RecipeLine.
        /// </summary>
        private Recipe GetRecipe(string idIn)
        {
            Recipe recipe = null;

            var recipeWs = mobilePOSMenu.Recipes.FirstOrDefault(i => i.Id == idIn);
            if (recipeWs != null)
            {
                recipe = MapToRecipe(recipeWs);
                recipe.Ingredients = MapToIngredients(recipeWs.Ingr);

                MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus.RecipeLine rcpLine = new MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus.RecipeLine();
                rcpLine.ProductModifierGroups = GetProdModGroup(recipe.Id,recipeWs.PMGIds);
                recipe.RecipeLines.Add(rcpLine);

                recipe.Images = MapToImageViews(recipeWs.Img);
            }

            return recipe;
        }

        /// <summary>
        /// Group ids that are not found are skipped silently, so the result can be shorter than
        /// pgmIds. Groups that are found keep their input order.
        /// </summary>
        private List<ProductModifierGroup> GetProdModGroup(string idIn, List<string> pgmIds)
        {
            List<ProductModifierGroup> productModifierGroups = new List<ProductModifierGroup>();
            foreach (string pgmId in pgmIds)
            {
                var prodModGrWs = mobilePOSMenu.ProductModifierGroups.FirstOrDefault(i => i.Id == pgmId);
                if (prodModGrWs != null)
                {
                    ProductModifierGroup prodModGr = new ProductModifierGroup(prodModGrWs.Id);
                    prodModGr.ProductModifiers = new List<ProductModifier>();
                    prodModGr.TextModifiers = new List<TextModifier>();

                    prodModGr.Description = prodModGrWs.Des;
                    prodModGr.MaxSelection = prodModGrWs.MaxS;
                    prodModGr.MinSelection = prodModGrWs.MinS;
                    prodModGr.RequiredSelection = prodModGrWs.RqS;

                    foreach (DordaVia.Contracts.Data.POS.Menu.ProductModifier pmw in prodModGrWs.PM)
                    {
                        var pMod = new ProductModifier(pmw.Id);
                        pMod.Item = GetItem(pmw.It);
                        pMod.MaxQty = pmw.MaxS;
                        pMod.MinQty = pmw.MinS;
                        pMod.Price = pmw.Pri;
                        pMod.Qty = pmw.Qty;
                        // OriginalQty keeps the starting quantity beside Qty, so later edits to
                        // Qty can be compared against it.
                        pMod.OriginalQty = pmw.Qty;
                        pMod.Uom = pmw.UOM;
                        pMod.RequiredSelection = pmw.RqS;
                        pMod.Description = pmw.Desc;
                        prodModGr.ProductModifiers.Add(pMod);
                    }

                    foreach (DordaVia.Contracts.Data.POS.Menu.TextModifier tmw in prodModGrWs.TM)
                    {
                        var tMod = new TextModifier(tmw.Id);
                        tMod.Qty = 0;
                        tMod.OriginalQty = 0;
                        // Text modifiers get a fixed range of 0 to 1 and start at 0, which makes
                        // each one an on/off choice whatever the payload holds.
                        tMod.MaxQty = 1;
                        tMod.MinQty = 0;
                        tMod.Description = tmw.Des;
                        prodModGr.TextModifiers.Add(tMod);
                    }

                    productModifierGroups.Add(prodModGr);
                }
            }

            return productModifierGroups;
        }

        /// <summary>
        /// Searches Prods first and Items second. A full product gets its unit-of-measure list and
        /// modifier groups. An item fallback gets a single unit of measure whose id and description
        /// are both the Uom string, and an empty modifier group list.
        /// </summary>
        private Product GetProduct(string idIn)
        {
            Product product = null;

            var productWs = mobilePOSMenu.Prods.FirstOrDefault(i => i.Id == idIn);
            if (productWs != null)
            {
                product = MapToProduct(productWs);
                product.UnitOfMeasures = MapToUnitOfMeasures(productWs.UOMs);
                product.ProductModifierGroups = GetProdModGroup(productWs.Id, productWs.PMGIds);
            }
            else
            {
                var itemWs = mobilePOSMenu.Items.FirstOrDefault(i => i.Id == idIn);
                if (itemWs != null)
                {
                    product = MapToProduct(itemWs);
                    product.UnitOfMeasure = new Domain.Items.UnitOfMeasure(itemWs.Uom);
                    product.UnitOfMeasure.Description = itemWs.Uom;
                    product.ProductModifierGroups = new List<ProductModifierGroup>();
                }
            }

            return product;
        }

        /// <summary>
        /// Resolution order is deal, then product (including the items fallback), then recipe, and
        /// the first match wins. For example, an id present both as a deal and as a product returns
        /// the deal when searchInDeals is true and the product when it is false.
        /// </summary>
        private HospItem GetHospItem(string idIn, bool searchInDeals = true)
        {
            HospItem hospItem = null;

            if (searchInDeals)
                hospItem = GetDeal(idIn);

            if (hospItem == null)
            {
                hospItem = GetProduct(idIn);
                if (hospItem == null)
                    hospItem = GetRecipe(idIn);
            }
            return hospItem;
        }

        /// <summary>
        /// Builds a light reference holding only an id and a description, used by modifiers and
        /// ingredients. Items are searched first, then products via GetProduct, then recipes. A
        /// blank or whitespace description falls back to the id, so an item with Des "  " is shown
        /// by its Id.
        /// </summary>
        private Domain.Hospitality.Menus.Item GetItem(string idIn) 
        {
            Domain.Hospitality.Menus.Item item = null;

            var itemWs = mobilePOSMenu.Items.FirstOrDefault(i => i.Id == idIn);
            if (itemWs != null)
            {
                item = new Domain.Hospitality.Menus.Item(idIn);
                item.Description = String.IsNullOrWhiteSpace(itemWs.Des) ? itemWs.Id : itemWs.Des;
            }
            else
            {
                // Items have already missed here, so this effectively matches Prods. It still
                // builds the whole product, including its modifier groups, only to read its
                // description.
                var product = GetProduct(idIn);
                if (product != null)
                {
                    item = new Domain.Hospitality.Menus.Item(idIn);
                    item.Description = String.IsNullOrWhiteSpace(product.Description) ? product.Id : product.Description;
                }
                else
                {
                    var recipe = GetRecipe(idIn);
                    if (recipe != null)
                    {
                        item = new Domain.Hospitality.Menus.Item(idIn);
                        item.Description = String.IsNullOrWhiteSpace(recipe.Description) ? recipe.Id : recipe.Description;
                    }
                }
            }
            
            return item;
        }

        #endregion // StaticData into Data Entity

        #region Mapping WS to Data Entity

        private Deal MapToDeal(DordaVia.Contracts.Data.POS.Menu.Deal dealWs)
        {
            Deal deal = new Deal(dealWs.Id);
            deal.Description = dealWs.Des;
            // The inner Replace deletes everything from a '<' up to the next '>' or the end of the
            // text, which also removes an unclosed trailing tag. The outer Replace turns each run
            // of exactly three CRLFs into one NewLine, and Trim strips the edges. For example,
            // "<b>Hot</b>\r\n\r\n\r\nSpicy" becomes "Hot", NewLine, "Spicy", while "a < b" becomes
            // "a". Regex.Replace throws on null input, so Det must be present.
            deal.Detail = Regex.Replace(Regex.Replace(dealWs.Det, "<[^>]*(>|$)", string.Empty), @"\r\n\r\n\r\n", Environment.NewLine).Trim();
            deal.Images = MapToImageViews(dealWs.Img);
            deal.UnitPrice = dealWs.Pri;
            // UnitPrice carries the payload price, while Price starts as a fresh Money. Deals
            // always get DefaultMenuType 0, unlike products and recipes, which copy DMT.
            deal.Price = new Money();
            deal.DefaultMenuType = 0;

            return deal;
        }

        private List<Ingredient> MapToIngredients(List<DordaVia.Contracts.Data.POS.Menu.Ingredient> ingrWs)
        {
            List<Ingredient> list = new List<Ingredient>();
            foreach (var node in ingrWs)
            {
                Ingredient ingr = new Ingredient(node.Id);
                // This writes the raised maximum back into the payload node, so later reads of
                // that node see it too. For example, Qty 3 with MaxQty 2 ends with both values at
                // 3.
                if (node.Qty > node.MaxQty)
                {
                    // Something is wrong. avoiding crash
                    node.MaxQty = node.Qty;
                }
                ingr.MaxQty = node.MaxQty;
                // The minimum comes from MQty, not from a field named like MaxQty.
                ingr.MinQty = node.MQty;
                ingr.Qty = node.Qty;
                ingr.OriginalQty = node.Qty;
                ingr.Uom = node.UOM;
                ingr.PriceReductionOnExclusion = node.PriceReductionOnExclusion;
                ingr.PriceReduction = node.PriceReduction;
                // The ingredient's own Id is used as the item id for its display reference.
                ingr.Item = GetItem(node.Id);
                list.Add(ingr);
            }
            return list;
        }

        private Recipe MapToRecipe(DordaVia.Contracts.Data.POS.Menu.Recipe recipeWs)
        {
            Recipe recipe = new Recipe(recipeWs.Id);
            recipe.Description = recipeWs.Des;
            // Uses the same tag stripping and newline collapsing as MapToDeal, so Det must not be
            // null here either.
            recipe.Detail = Regex.Replace(Regex.Replace(recipeWs.Det, "<[^>]*(>|$)", string.Empty), @"\r\n\r\n\r\n", Environment.NewLine).Trim();
            recipe.UnitPrice = recipeWs.Pri;
            recipe.Price = new Money();
            recipe.Uom = recipeWs.UOM;
            recipe.DefaultMenuType = recipeWs.DMT;
            recipe.Images = MapToImageViews(recipeWs.Img);

            return recipe;
        }

        private Product MapToProduct(DordaVia.Contracts.Data.POS.Menu.Product prodWs)
        {
            Product product = new Product(prodWs.Id);
            product.Description = prodWs.Des;
            product.Detail = Regex.Replace(Regex.Replace(prodWs.Det, "<[^>]*(>|$)", string.Empty), @"\r\n\r\n\r\n", Environment.NewLine).Trim();
            product.UnitPrice = prodWs.Pri;
            product.Price = new Money();
            product.DefaultMenuType = prodWs.DMT;
            product.Images = MapToImageViews(prodWs.Img);

            return product;
        }

        /// <summary>
        /// This overload serves the Items fallback. Items carry no price in this mapping, so
        /// UnitPrice is fixed at 0.
        /// </summary>
        private Product MapToProduct(DordaVia.Contracts.Data.POS.Menu.Item prodWs)
        {
            Product product = new Product(prodWs.Id);
            product.Description = prodWs.Des;
            product.Detail = Regex.Replace(Regex.Replace(prodWs.Det, "<[^>]*(>|$)", string.Empty), @"\r\n\r\n\r\n", Environment.NewLine).Trim();
            product.UnitPrice = 0;
            product.Price = new Money();
            product.DefaultMenuType = prodWs.DMT;
            product.Images = MapToImageViews(prodWs.Img);

            return product;
        }

        /// <summary>
        /// Creates one domain unit per payload entry, in order. The first entry becomes the default
        /// in CreateItemNode.
        /// </summary>
        private List<Domain.Items.UnitOfMeasure> MapToUnitOfMeasures(List<DordaVia.Contracts.Data.POS.Menu.UnitOfMeasure> UOMList)
        {
            List<Domain.Items.UnitOfMeasure> list = new List<Domain.Items.UnitOfMeasure>();
            foreach (var node in UOMList)
            {
                Domain.Items.UnitOfMeasure uom = new Domain.Items.UnitOfMeasure(node.Id);
                uom.Description = node.Des;
                list.Add(uom);
            }
            return list;
        }

        /// <summary>
        /// A null list yields an empty list, not null, so callers can index or count without a null
        /// check. Each entry is converted by ImageFactory.BuildEntity.
        /// </summary>
        private List<Domain.Images.ImageView> MapToImageViews(List<DordaVia.Contracts.Data.ImageView> ivList)
        {
            List<Domain.Images.ImageView> list = new List<Domain.Images.ImageView>();
            if (ivList == null) return list;

            ImageFactory iFactory = new ImageFactory();
            foreach (var iv in ivList)
            {
                list.Add(iFactory.BuildEntity(iv));
            }

            return list;
        }

        /// <summary>
        /// The single-image overload passes a null through as null, unlike the list overload, which
        /// returns an empty list.
        /// </summary>
        private Domain.Images.ImageView MapToImageViews(DordaVia.Contracts.Data.ImageView iv)
        {
            if (iv == null) return null;

            ImageFactory iFactory = new ImageFactory();
            return iFactory.BuildEntity(iv);
        }
        #endregion // Mapping WS to Data Entity
        #endregion // Build Menu DomainEntity

    }
}
