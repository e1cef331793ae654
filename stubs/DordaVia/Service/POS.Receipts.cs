// Stand-in for the DordaVia back-office service client library: the POS proxy's receipt calls, answered in-process by the
// back office (DordaViaServicePCL.BackOffice). Receipts are text made from the stored sale; what is "printed" (on the
// terminal's printer) or e-mailed is kept in the back office's data with where it went.
using System.Collections.Generic;
using System.Linq;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL.BackOffice;

namespace DordaViaServicePCL
{
    public partial class POS
    {
        public PrinterResponse PrintReceipt(PrinterRequest request)
        {
            return BackOfficeStore.Change(data =>
            {
                var views = new SaleViews(data);
                var sale = FindSale(data, request.StoreNo, request.TerminalNo, request.TransactionNo);
                var printer = views.PrinterName(request.StoreNo, request.TerminalNo);
                data.SentReceipts.Add(new SentReceipt { To = printer, Text = string.Join("\n", views.Receipt(sale, request.PrintPaymentReceiptCode)) });
                return new PrinterResponse { PrinterName = printer };
            });
        }

        public List<PrintBufferResponse> PrintBuffer(PrintBufferRequest request)
        {
            return BackOfficeStore.Read(data => new SaleViews(data)
                .Receipt(FindSale(data, request.StoreNo, request.TerminalNo, request.TransactionNo), PrintPaymentReceiptCode.DontPrintPaymentReceiptCopys)
                .Select(line => new PrintBufferResponse { Text = line })
                .ToList());
        }

        /// <summary>
        /// Sends the receipt to the address; false when the address is not one.
        /// </summary>
        public bool EmailReceipt(EmailRequest request)
        {
            return BackOfficeStore.Change(data =>
            {
                var sale = FindSale(data, request.StoreNo, request.TerminalNo, request.TransactionNo);
                if (string.IsNullOrEmpty(request.Email) || !request.Email.Contains("@"))
                    return false;
                data.SentReceipts.Add(new SentReceipt { To = request.Email, Text = string.Join("\n", new SaleViews(data).Receipt(sale, PrintPaymentReceiptCode.PrintCustomerReceiptCopy)) });
                return true;
            });
        }

        public PrinterResponse PrintTender(PrintTenderRequest request)
        {
            return BackOfficeStore.Change(data =>
            {
                var views = new SaleViews(data);
                var printer = views.PrinterName(request.StoreId, request.TerminalId);
                var tender = request.TenderLine;
                var lines = new List<string>
                {
                    SaleViews.Row(views.TenderName(request.StoreId, tender.TenderTypeId), request.TransactionType + " " + request.PrintTenderStatus),
                    SaleViews.Row(tender.CurrencyCode, SaleViews.Text(tender.Amount))
                };
                if (!string.IsNullOrEmpty(tender.EFTCardNumber))
                    lines.AddRange(views.CardSlip(tender, request.PrintPaymentReceiptCode == PrintPaymentReceiptCode.MerchantCopy ? "Merchant copy" : "Customer copy"));
                lines.AddRange(tender.ReceiptInfo.Select(i => SaleViews.Row(i.Key, i.Value)));
                if (request.PrintAsCopy)
                    lines.Add("COPY");
                data.SentReceipts.Add(new SentReceipt { To = printer, Text = string.Join("\n", lines) });
                return new PrinterResponse { PrinterName = printer };
            });
        }

        public PrinterResponse PrintSettlement(PrintSettlementRequest request)
        {
            return BackOfficeStore.Change(data =>
            {
                var printer = new SaleViews(data).PrinterName(request.StoreId, request.TerminalId);
                var lines = new List<string> { "Settlement", SaleViews.Row("Terminal " + request.TerminalId, "Staff " + request.StaffId) };
                lines.AddRange(request.ReceiptInfo.Select(i => SaleViews.Row(i.Key, i.Value)));
                data.SentReceipts.Add(new SentReceipt { To = printer, Text = string.Join("\n", lines) });
                return new PrinterResponse { PrinterName = printer };
            });
        }

        /// <summary>
        /// Keeps the signed payment slips of a stored sale.
        /// </summary>
        public bool SlipSave(Slip slip)
        {
            return BackOfficeStore.Change(data =>
            {
                FindSale(data, slip.StoreId, slip.TerminalId, string.IsNullOrEmpty(slip.ReceiptId) ? slip.TransId : slip.ReceiptId);
                data.Slips.Add(slip);
                return true;
            });
        }
    }
}
