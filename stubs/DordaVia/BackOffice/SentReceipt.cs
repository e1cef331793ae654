// Stand-in for the DordaVia back office: a receipt, slip or report it printed (To is the printer) or e-mailed (To is the
// address).
namespace DordaViaServicePCL.BackOffice
{
    public class SentReceipt
    {
        public string To { get; set; }
        public string Text { get; set; }
    }
}
