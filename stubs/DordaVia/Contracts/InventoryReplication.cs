// Stand-in for the DordaVia back-office service client library: the inventory replication contracts
// (DordaVia.Contracts.Data.Inventory.Replication).
using System.Collections.Generic;

namespace DordaVia.Contracts.Data.Inventory.Replication
{
    public class BarcodeMask : ReplRow
    {
        public int Id { get; set; }
        public string Mask { get; set; }
        public string Description { get; set; }
        public int MaskType { get; set; }
        public string Prefix { get; set; }
        public int Symbology { get; set; }
        public string NumberSeries { get; set; }
    }

    public class BarcodeMaskSegment : ReplRow
    {
        public int Id { get; set; }
        public int MaskId { get; set; }
        public int Number { get; set; }
        public int Length { get; set; }
        public int SegmentType { get; set; }
        public int Decimals { get; set; }
        public string Char { get; set; }
    }

    public class ItemUOM : ReplRow
    {
        public string It { get; set; }
        public string Cd { get; set; }
        public decimal Qty { get; set; }
        public bool Si { get; set; }
    }

    public class ReplBarcodeMaskResponse : ReplResponse
    {
        public List<BarcodeMask> BarcodeMasks { get; set; } = new List<BarcodeMask>();
    }

    public class ReplBarcodeMaskSegmentResponse : ReplResponse
    {
        public List<BarcodeMaskSegment> BarcodeMaskSegments { get; set; } = new List<BarcodeMaskSegment>();
    }

    public class ReplItemUOMResponse : ReplResponse
    {
        public List<ItemUOM> ItemUOMs { get; set; } = new List<ItemUOM>();
    }
}
