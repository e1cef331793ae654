// Stand-in for the DordaVia back-office service client library: the replication contracts of DordaVia.Contracts.Data.POS,
// with the short member names the service sends.
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data;

namespace DordaVia.Contracts.Data.POS
{
    public class Barcode : ReplRow
    {
        public string Id { get; set; }
        public string It { get; set; }
        public string Var { get; set; }
        public string Uom { get; set; }
        public bool Blk { get; set; }
        public string Des { get; set; }
    }

    public class Currency : ReplRow
    {
        public string CC { get; set; }
        public string Des { get; set; }
        public double RS { get; set; }
        public int RTS { get; set; }
        public int RTA { get; set; }
        public double RA { get; set; }
        public string Sym { get; set; }
        public string CP { get; set; }
        public string CS { get; set; }
    }

    public class CurrencyExchRate : ReplRow
    {
        public string CC { get; set; }
        public DateTime SD { get; set; }
        public double CF { get; set; }
    }

    public class Customer : ReplRow
    {
        public string AN { get; set; }
        public string Na { get; set; }
        public string Cur { get; set; }
        public bool Bl { get; set; }
        public string St { get; set; }
        public string Ci { get; set; }
        public string ZC { get; set; }
        public string Sta { get; set; }
        public string Co { get; set; }
        public string Con { get; set; }
        public string URL { get; set; }
        public string Em { get; set; }
        public string cp { get; set; }
        public string PL { get; set; }
        public int IT { get; set; }
        public string TG { get; set; }
        public string FN { get; set; }
        public string MN { get; set; }
        public string LN { get; set; }
        public string NP { get; set; }
        public string NS { get; set; }
        public int RO { get; set; }
        public string RE { get; set; }
    }

    public class Discount : ReplRow
    {
        public string STI { get; set; }
        public int PN { get; set; }
        public string It { get; set; }
        public string Vi { get; set; }
        public string CDG { get; set; }
        public string LSC { get; set; }
        public DateTime FD { get; set; }
        public DateTime TD { get; set; }
        public string UoI { get; set; }
        public string CC { get; set; }
        public decimal MQ { get; set; }
        public decimal Dis { get; set; }
        public string ON { get; set; }
    }

    public class ExtendedVariantValue : ReplRow
    {
        public string It { get; set; }
        public string Dim { get; set; }
        public string Co { get; set; }
        public string Val { get; set; }
        public int LO { get; set; }
    }

    public class HospAction : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
    }

    public class HospDiningTblMainStatus : ReplRow
    {
        public int Id { get; set; }
        public string Des { get; set; }
        public bool Bp { get; set; }
        public bool Op { get; set; }
        public bool RfS { get; set; }
    }

    public class HospStandardText : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
    }

    public class HospStatusActionSet : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
    }

    public class HospStatusActionSetline : ReplRow
    {
        public string Id { get; set; }
        public int Ln { get; set; }
        public int Msn { get; set; }
        public string Ac { get; set; }
    }

    public class HospStatusColorSet : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
    }

    public class HospStatusColorSetline : ReplRow
    {
        public string Id { get; set; }
        public int Gsn { get; set; }
        public string Bc { get; set; }
        public bool Brc { get; set; }
        public int Fc { get; set; }
    }

    public class HospType : ReplRow
    {
        public string SId { get; set; }
        public string HT { get; set; }
        public string Des { get; set; }
        public int Sq { get; set; }
        public string AId { get; set; }
        public string CId { get; set; }
        public bool Rc { get; set; }
        public int CeC { get; set; }
        public int MgT { get; set; }
        public int CIP { get; set; }
        public bool UDM { get; set; }
        public bool DMP { get; set; }
    }

    public class ItemCategory : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
    }

    public class Item : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string Det { get; set; }
        public string PId { get; set; }
        public string Uom { get; set; }
        public string TIG { get; set; }
        public bool ZPV { get; set; }
        public bool NDA { get; set; }
        public int KiP { get; set; }
        public int KiQ { get; set; }
        public bool SI { get; set; }
        public bool MKC { get; set; }
        public DateTime DB { get; set; }
        public bool BoP { get; set; }
        public DateTime DtA { get; set; }
        public bool CSE { get; set; }
        public decimal UP { get; set; }
    }

    public class ItemVariantRegistration : ReplRow
    {
        public string ItId { get; set; }
        public string VId { get; set; }
        public string VD1 { get; set; }
        public string VD2 { get; set; }
        public string VD3 { get; set; }
        public string VD4 { get; set; }
        public string VD5 { get; set; }
        public string VD6 { get; set; }
    }

    public class Plu : ReplRow
    {
        public string SI { get; set; }
        public int PI { get; set; }
        public int PIX { get; set; }
        public string ITID { get; set; }
        public string DES { get; set; }
        public string III { get; set; }
    }

    public class Price : ReplRow
    {
        public string SI { get; set; }
        public string It { get; set; }
        public string Vid { get; set; }
        public string UOMId { get; set; }
        public string CDG { get; set; }
        public string LSC { get; set; }
        public string CC { get; set; }
        public decimal UP { get; set; }
    }

    public class ProductGroup : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string ICId { get; set; }
    }

    public class RestaurantMenuType : ReplRow
    {
        public string SId { get; set; }
        public int Ord { get; set; }
        public string Des { get; set; }
        public string Cp { get; set; }
        public bool CmT { get; set; }
    }

    public class Staff : ReplRow
    {
        public string Id { get; set; }
        public string Na { get; set; }
        public string Si { get; set; }
        public bool CP { get; set; }
        public string Pw { get; set; }
        public string Fn { get; set; }
        public string Ln { get; set; }
        public bool Bl { get; set; }
        public DateTime BD { get; set; }
        public string NoR { get; set; }
    }

    public class StaffStoreLink : ReplRow
    {
        public string SId { get; set; }
        public string StId { get; set; }
        public string DhT { get; set; }
    }

    public class Store : ReplRow
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string ZC { get; set; }
        public string City { get; set; }
        public string Co { get; set; }
        public string st { get; set; }
        public string Con { get; set; }
        public string ph { get; set; }
        public string cu { get; set; }
        public string cn { get; set; }
        public string FP { get; set; }
        public string tg { get; set; }
        public string dca { get; set; }
        public bool udca { get; set; }
        public decimal lat { get; set; }
        public decimal lon { get; set; }
    }

    public class StoreTenderType : ReplRow
    {
        public string Si { get; set; }
        public string Tti { get; set; }
        public string Nam { get; set; }
        public int Fun { get; set; }
        public string Cr { get; set; }
        public string CTI { get; set; }
        public string AMTI { get; set; }
        public decimal MCA { get; set; }
        public int RM { get; set; }
        public decimal Rou { get; set; }
        public bool AV { get; set; }
        public bool AOT { get; set; }
        public decimal MOTA { get; set; }
        public bool AUT { get; set; }
        public bool OD { get; set; }
        public bool RA { get; set; }
        public bool VOMP { get; set; }
        public bool FC { get; set; }
    }

    public class StoreTenderTypeCurrency : ReplRow
    {
        public string Si { get; set; }
        public string Tti { get; set; }
        public string CC { get; set; }
        public string Des { get; set; }
    }

    public class SystemSettings : ReplRow
    {
        public string Id { get; set; }
        public string Val { get; set; }
    }

    public class TaxSetup : ReplRow
    {
        public string BTG { get; set; }
        public string PTG { get; set; }
        public decimal TP { get; set; }
    }

    public class ReplTenderType : ReplRow
    {
        public string Id { get; set; }
        public string Nam { get; set; }
        public int DF { get; set; }
    }

    public class Terminal : ReplRow
    {
        public string Id { get; set; }
        public string Na { get; set; }
        public string Si { get; set; }
        public bool eaet { get; set; }
        public int aloto { get; set; }
        public string EFSI { get; set; }
        public string sftTI { get; set; }
        public string HP { get; set; }
        public string VP { get; set; }
        public string FP { get; set; }
        public int TT { get; set; }
        public string HTF { get; set; }
        public string DHT { get; set; }
        public int ALogOff { get; set; }
    }

    public class UnitOfMeasure : ReplRow
    {
        public string Id { get; set; }
        public string Des { get; set; }
        public string SD { get; set; }
        public int UD { get; set; }
    }
}
