// Stand-in for the DordaVia back office: a sale suspended under the identifier the POS gave it.
using System;
using DordaVia.Contracts.Data.POS;

namespace DordaViaServicePCL.BackOffice
{
    public class SuspendedSale
    {
        public string Identifier { get; set; }
        public DateTime Date { get; set; }
        public TransactionPOS Transaction { get; set; }
    }
}
