// Stand-in for the DordaVia back office: the forms in which it hands a stored sale back: the static display of a sale
// (search, receipt number, a contact's history), the journal's lines and the receipt text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DordaVia.Contracts.Data.POS;

namespace DordaViaServicePCL.BackOffice
{
    internal class SaleViews
    {
        private const int Width = 40;
        private readonly BackOfficeData data;

        public SaleViews(BackOfficeData data)
        {
            this.data = data;
        }

        public static string Text(decimal value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public static IEnumerable<TransactionPOSLine> SoldLines(TransactionPOS sale)
        {
            return sale.TransactionLines.Where(l => l.EntryStatus == EntryStatus.Valid && l.LineType == LineType.Item && !string.IsNullOrEmpty(l.ItemId));
        }

        public static IEnumerable<TenderLine> Payments(TransactionPOS sale)
        {
            return sale.TenderLines.Where(t => t.EntryStatus == EntryStatus.Valid);
        }

        /// <summary>
        /// How much of a sold line later refunds took back.
        /// </summary>
        public decimal RefundedQuantity(TransactionPOS sale, int lineNumber)
        {
            return data.Sales.Where(s => !string.IsNullOrEmpty(sale.ReceiptNumber) && s.RefundedReceiptNo == sale.ReceiptNumber)
                .SelectMany(SoldLines).Where(l => l.IsReturnLine && l.OrigTransLineNo == lineNumber).Sum(l => Math.Abs(l.Quantity));
        }

        public Transaction Display(TransactionPOS sale)
        {
            var store = data.Stores.FirstOrDefault(s => s.Id == sale.StoreId);
            var transaction = new Transaction
            {
                Id = sale.Id,
                ReceiptNumber = sale.ReceiptNumber,
                Date = sale.TransactionDate,
                Amount = sale.GrossAmountRO,
                NetAmount = sale.NetAmountRO,
                VatAmount = sale.GrossAmountRO - sale.NetAmountRO,
                DiscountAmount = SoldLines(sale).Sum(l => l.DiscountAmount),
                CurrencyCode = sale.CurrencyCode,
                Staff = sale.StaffId,
                Terminal = sale.TerminalId,
                StoreId = sale.StoreId,
                StoreName = store != null ? store.Name : "",
                TenderLines = Payments(sale).ToList()
            };
            foreach (var line in SoldLines(sale))
            {
                transaction.SaleLines.Add(new SaleLine
                {
                    LineNo = line.LineNumber,
                    ItemId = line.ItemId,
                    ItemDescription = ItemDescription(line.ItemId),
                    Variant = line.VariantId,
                    VariantDescription = VariantDescription(line.ItemId, line.VariantId),
                    Uom = line.Uom,
                    UomDescription = UomDescription(line.Uom),
                    Quantity = line.Quantity,
                    RefundQuantity = RefundedQuantity(sale, line.LineNumber),
                    Amount = line.NetAmount + line.TAXAmount,
                    DiscountAmount = line.DiscountAmount,
                    CurrencyCode = line.CurrencyCode
                });
            }
            return transaction;
        }

        public TransactionGetInfoResponse Journal(TransactionPOS sale)
        {
            var response = new TransactionGetInfoResponse
            {
                Id = sale.Id,
                TransactionNo = sale.TransactionNumber,
                ReceiptNo = sale.ReceiptNumber,
                StaffId = sale.StaffId,
                StoreId = sale.StoreId,
                TerminalId = sale.TerminalId,
                TransDate = sale.TransactionDate
            };
            foreach (var line in SoldLines(sale))
            {
                response.Lines.Add(new TransactionGetInfoResponseLine
                {
                    LineType = LineType.Item,
                    ItemId = line.ItemId,
                    ItemDescription = ItemDescription(line.ItemId),
                    VariantId = line.VariantId,
                    VariantDescription = VariantDescription(line.ItemId, line.VariantId),
                    Uom = line.Uom,
                    UomDescription = UomDescription(line.Uom),
                    Quantity = line.Quantity.ToString(CultureInfo.InvariantCulture),
                    NetAmount = Text(line.NetAmount),
                    TAXAmount = Text(line.TAXAmount),
                    DiscountAmount = Text(line.DiscountAmount),
                    CurrencyCode = line.CurrencyCode,
                    TransDate = sale.TransactionDate
                });
            }
            foreach (var tender in Payments(sale))
            {
                response.Lines.Add(new TransactionGetInfoResponseLine
                {
                    LineType = LineType.Payment,
                    ItemId = tender.TenderTypeId,
                    TenderDescription = TenderName(sale.StoreId, tender.TenderTypeId),
                    NetAmount = Text(tender.Amount),
                    TAXAmount = Text(0m),
                    DiscountAmount = Text(0m),
                    Quantity = "1",
                    CurrencyCode = tender.CurrencyCode,
                    TransDate = tender.EFTDateTime != DateTime.MinValue ? tender.EFTDateTime : sale.TransactionDate,
                    EFTAuthCode = tender.EFTAuthCode,
                    EFTCardName = tender.EFTCardName,
                    EFTCardNumber = tender.EFTCardNumber,
                    EFTMessage = tender.EFTMessage,
                    EFTTransactionId = tender.EFTTransactionId,
                    EFTVerificationMethod = tender.EFTVerificationMethod
                });
            }
            return response;
        }

        /// <summary>
        /// The receipt as the store's printer prints it, with the card slips the request asks for.
        /// </summary>
        public List<string> Receipt(TransactionPOS sale, PrintPaymentReceiptCode slips)
        {
            var store = data.Stores.FirstOrDefault(s => s.Id == sale.StoreId) ?? new Store();
            var staff = data.Staff.FirstOrDefault(s => s.Id == sale.StaffId);
            var lines = new List<string> { store.Name, store.Street, (store.ZC + " " + store.City).Trim(), "" };
            lines.Add(Row("Receipt " + sale.ReceiptNumber, sale.TransactionDate.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)));
            lines.Add(Row("Terminal " + sale.TerminalId, "Staff " + (staff != null ? staff.NoR : sale.StaffId)));
            lines.Add(new string('-', Width));
            foreach (var line in SoldLines(sale))
            {
                var variant = VariantDescription(line.ItemId, line.VariantId);
                lines.Add(ItemDescription(line.ItemId) + (string.IsNullOrEmpty(variant) ? "" : " " + variant));
                var quantity = line.IsReturnLine ? -Math.Abs(line.Quantity) : line.Quantity;
                lines.Add(Row("  " + quantity.ToString(CultureInfo.InvariantCulture) + " " + UomDescription(line.Uom) + " x " + Text(line.Price), Text(line.Price * quantity)));
                foreach (var discount in line.TransactionLineDiscounts)
                    lines.Add(Row("  " + discount.Description, Text(-discount.DiscountAmount)));
            }
            foreach (var line in sale.TransactionLines.Where(l => l.EntryStatus == EntryStatus.Valid && l.LineType == LineType.IncomeExpense))
                lines.Add(Row("Account " + line.ItemId, Text(line.NetAmount)));
            lines.Add(new string('-', Width));
            lines.Add(Row("Total " + sale.CurrencyCode, Text(sale.GrossAmountRO)));
            foreach (var tax in SoldLines(sale).GroupBy(l => l.NetAmount != 0m ? Math.Round(l.TAXAmount / l.NetAmount * 100m, 0) : 0m))
                lines.Add(Row("  Tax " + tax.Key.ToString(CultureInfo.InvariantCulture) + "% of " + Text(tax.Sum(l => l.NetAmount)), Text(tax.Sum(l => l.TAXAmount))));
            foreach (var tender in Payments(sale))
                lines.Add(Row(TenderName(sale.StoreId, tender.TenderTypeId) + (tender.CurrencyCode != sale.CurrencyCode ? " " + tender.CurrencyCode : ""), Text(tender.Amount)));
            var footer = data.SystemSettings.FirstOrDefault(s => s.Id == "ReceiptFooter" && !s.Del);
            if (footer != null)
                lines.AddRange(new[] { "", footer.Val });
            foreach (var tender in Payments(sale).Where(t => !string.IsNullOrEmpty(t.EFTCardNumber)))
            {
                if (slips != PrintPaymentReceiptCode.DontPrintPaymentReceiptCopys && slips != PrintPaymentReceiptCode.PrintMerchantReceiptCopy)
                    lines.AddRange(CardSlip(tender, "Customer copy"));
                if (slips != PrintPaymentReceiptCode.DontPrintPaymentReceiptCopys && slips != PrintPaymentReceiptCode.PrintCustomerReceiptCopy)
                    lines.AddRange(CardSlip(tender, "Merchant copy"));
            }
            return lines;
        }

        public List<string> CardSlip(TenderLine tender, string copy)
        {
            var number = tender.EFTCardNumber ?? "";
            return new List<string>
            {
                new string('-', Width),
                copy,
                Row(tender.EFTCardName, new string('*', Math.Max(0, number.Length - 4)) + number.Substring(Math.Max(0, number.Length - 4))),
                Row("Auth. code " + tender.EFTAuthCode, Text(tender.Amount)),
                tender.EFTMessage
            };
        }

        public string TenderName(string storeId, string tenderTypeId)
        {
            var tender = data.StoreTenderTypes.FirstOrDefault(t => t.Si == storeId && t.Tti == tenderTypeId);
            return tender != null ? tender.Nam : tenderTypeId;
        }

        public string PrinterName(string storeId, string terminalId)
        {
            var terminal = data.Terminals.FirstOrDefault(t => t.Id == terminalId && (string.IsNullOrEmpty(storeId) || t.Si == storeId));
            return terminal != null ? "Printer " + terminal.HP : "Printer " + storeId;
        }

        public static string Row(string left, string right)
        {
            return (left ?? "").PadRight(Math.Max(1, Width - (right ?? "").Length)) + right;
        }

        private string ItemDescription(string itemId)
        {
            var item = data.Items.FirstOrDefault(i => i.Id == itemId);
            return item != null ? item.Des : itemId;
        }

        private string VariantDescription(string itemId, string variantId)
        {
            var variant = data.ItemVariantRegistrations.FirstOrDefault(v => v.ItId == itemId && v.VId == variantId);
            return variant == null ? "" : string.Join(" ", new[] { variant.VD1, variant.VD2, variant.VD3, variant.VD4, variant.VD5, variant.VD6 }.Where(d => !string.IsNullOrEmpty(d)));
        }

        private string UomDescription(string uom)
        {
            var unit = data.UnitOfMeasures.FirstOrDefault(u => u.Id == uom);
            return unit != null ? unit.Des : uom;
        }
    }
}
