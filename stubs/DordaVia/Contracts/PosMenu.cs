// Stand-in for the DordaVia back-office service client library: the hospitality menu contracts
// (DordaVia.Contracts.Data.POS.Menu), with the short member names the service sends.
using System;
using System.Collections.Generic;

namespace DordaVia.Contracts.Data.POS.Menu
{
    public enum NodeLineType
    {
        Product = 0,
        Recipe = 1,
        Deal = 2
    }

    public class MobilePOSMenu
    {
        public List<Deal> Deals { get; set; } = new List<Deal>();
        public List<DealModifierGroup> DealModifierGroups { get; set; } = new List<DealModifierGroup>();
        public List<Recipe> Recipes { get; set; } = new List<Recipe>();
        public List<ProductModifierGroup> ProductModifierGroups { get; set; } = new List<ProductModifierGroup>();
        public List<Product> Prods { get; set; } = new List<Product>();
        public List<Item> Items { get; set; } = new List<Item>();
    }

    public class Menu
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string VDes { get; set; }
        public bool DefM { get; set; }
        public DateTime VST { get; set; }
        public DateTime VET { get; set; }
        public bool TiWB { get; set; }
        public bool ETAM { get; set; }
        public int OrdSeqNo { get; set; }
        public List<MenuNode> MenuNodes { get; set; } = new List<MenuNode>();
    }

    public class MenuNode
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public int Ord { get; set; }
        public DateTime VST { get; set; }
        public DateTime VET { get; set; }
        public bool TiWB { get; set; }
        public bool ETAM { get; set; }
        public string PG { get; set; }
        public ImageView Img { get; set; }
        public bool ITN { get; set; }
        public List<MenuNodeLine> Lines { get; set; } = new List<MenuNodeLine>();
        public List<MenuNode> MGN { get; set; } = new List<MenuNode>();
    }

    public class MenuNodeLine
    {
        public string Id { get; set; }
        public NodeLineType NodeLineType { get; set; }
    }

    public class Deal
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string Det { get; set; }
        public List<ImageView> Img { get; set; } = new List<ImageView>();
        public decimal Pri { get; set; }
        public List<DealLine> DL { get; set; } = new List<DealLine>();
    }

    public class DealLine
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string DefaultDealLineItemId { get; set; }
        public List<ImageView> Img { get; set; } = new List<ImageView>();
        public List<DealLineItem> DIts { get; set; } = new List<DealLineItem>();
        public List<DealModifierGroup> DMG { get; set; } = new List<DealModifierGroup>();
    }

    public class DealLineItem
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public decimal PrAdj { get; set; }
        public string Desc { get; set; }
    }

    public class DealModifierGroup
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public int MinS { get; set; }
        public int MaxS { get; set; }
        public bool RqS { get; set; }
        public List<DealModifier> DM { get; set; } = new List<DealModifier>();
    }

    public class DealModifier
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public string Desc { get; set; }
        public string DMGId { get; set; }
        public bool RqS { get; set; }
        public decimal Pri { get; set; }
        public int MinS { get; set; }
        public int MaxS { get; set; }
    }

    public class Recipe
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string Det { get; set; }
        public decimal Pri { get; set; }
        public string UOM { get; set; }
        public int DMT { get; set; }
        public List<ImageView> Img { get; set; } = new List<ImageView>();
        public List<Ingredient> Ingr { get; set; } = new List<Ingredient>();
        public List<string> PMGIds { get; set; } = new List<string>();
    }

    public class Ingredient
    {
        public string Id { get; set; }
        public decimal Qty { get; set; }
        public decimal MQty { get; set; }
        public decimal MaxQty { get; set; }
        public string UOM { get; set; }
        public bool PriceReductionOnExclusion { get; set; }
        public decimal PriceReduction { get; set; }
    }

    public class ProductModifierGroup
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public int MinS { get; set; }
        public int MaxS { get; set; }
        public bool RqS { get; set; }
        public List<ProductModifier> PM { get; set; } = new List<ProductModifier>();
        public List<TextModifier> TM { get; set; } = new List<TextModifier>();
    }

    public class ProductModifier
    {
        public string Id { get; set; }
        public string It { get; set; }
        public string Desc { get; set; }
        public decimal Pri { get; set; }
        public decimal Qty { get; set; }
        public decimal MinS { get; set; }
        public decimal MaxS { get; set; }
        public string UOM { get; set; }
        public bool RqS { get; set; }
    }

    public class TextModifier
    {
        public string Id { get; set; }
        public string Des { get; set; }
    }

    public class Product
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string Det { get; set; }
        public decimal Pri { get; set; }
        public int DMT { get; set; }
        public List<ImageView> Img { get; set; } = new List<ImageView>();
        public List<UnitOfMeasure> UOMs { get; set; } = new List<UnitOfMeasure>();
        public List<string> PMGIds { get; set; } = new List<string>();
    }

    public class Item
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string Det { get; set; }
        public int DMT { get; set; }
        public List<ImageView> Img { get; set; } = new List<ImageView>();
        public string Uom { get; set; }
    }

    public class UnitOfMeasure
    {
        public string Id { get; set; }
        public string Des { get; set; }
    }
}
