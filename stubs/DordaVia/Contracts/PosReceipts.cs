// Stand-in for the DordaVia back-office service client library: the receipt contracts of DordaVia.Contracts.Data.POS
// (printing, e-mailing and payment slips).
using System.Collections.Generic;

namespace DordaVia.Contracts.Data.POS
{
    public enum PrintPaymentReceiptCode
    {
        PrintBothReceiptCopys = 0,
        DontPrintPaymentReceiptCopys = 1,
        PrintCustomerReceiptCopy = 2,
        PrintMerchantReceiptCopy = 3,
        AllCopies = PrintBothReceiptCopys,
        CustomerCopy = PrintCustomerReceiptCopy,
        MerchantCopy = PrintMerchantReceiptCopy
    }

    public enum PrintMethod
    {
        Sent = 0
    }

    public enum PrintTenderStatus
    {
        Approved = 0,
        Declined = 1,
        Pending = 2,
        NotSent = 3
    }

    public enum TenderTransactionType
    {
        Sale = 0,
        Refund = 1,
        Void = 2
    }

    public class PrinterRequest
    {
        public string StoreNo { get; set; }
        public string TerminalNo { get; set; }
        public string TransactionNo { get; set; }
        public PrintPaymentReceiptCode PrintPaymentReceiptCode { get; set; }
    }

    public class PrinterResponse
    {
        public string PrinterName { get; set; }
    }

    public class PrintBufferRequest
    {
        public string StoreNo { get; set; }
        public string TerminalNo { get; set; }
        public string TransactionNo { get; set; }
    }

    public class PrintBufferResponse
    {
        public string Text { get; set; }
    }

    public class EmailRequest
    {
        public string StoreNo { get; set; }
        public string TerminalNo { get; set; }
        public string TransactionNo { get; set; }
        public string Email { get; set; }
    }

    public class PrintTenderRequest
    {
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public PrintMethod PrintMethod { get; set; }
        public bool PrintAsCopy { get; set; }
        public PrintPaymentReceiptCode PrintPaymentReceiptCode { get; set; }
        public PrintTenderStatus PrintTenderStatus { get; set; }
        public TenderTransactionType TransactionType { get; set; }
        public TenderLine TenderLine { get; set; }
    }

    public class PrintSettlementRequest
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string PrinterName { get; set; }
        public PrintMethod PrintMethod { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public List<ReceiptInfo> ReceiptInfo { get; set; } = new List<ReceiptInfo>();
    }

    public class Slip
    {
        public string ReceiptId { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string TransId { get; set; }
        public List<SlipPayment> SlipPayments { get; set; } = new List<SlipPayment>();
    }

    public class SlipPayment
    {
        public string Image { get; set; }
        public decimal Amount { get; set; }
        public string EFTAuthCode { get; set; }
        public string EFTCardName { get; set; }
        public string EFTCardNumber { get; set; }
        public string EFTMessage { get; set; }
    }
}
