// Stand-in for the DordaVia back office: prices a sale. Each item line gets its unit price from the price list (or the
// manual price, or for a refund line the price paid on the original sale), then its periodic discount, its manual line
// discount and its share of the total discount, and the tax rate of the store's and item's tax groups; prices include tax.
// The totals add up the valid lines.
using System;
using System.Collections.Generic;
using System.Linq;
using DordaVia.Common.Util;
using DordaVia.Contracts.Data;
using DordaVia.Contracts.Data.POS;

namespace DordaViaServicePCL.BackOffice
{
    internal class SaleCalculator
    {
        private readonly BackOfficeData data;
        private readonly PriceList priceList;

        public SaleCalculator(BackOfficeData data)
        {
            this.data = data;
            priceList = new PriceList(data);
        }

        /// <summary>
        /// A priced copy of the sale.
        /// </summary>
        public TransactionPOS Calculate(TransactionPOS request)
        {
            var sale = JsonText.Deserialize<TransactionPOS>(JsonText.Serialize(request));
            var store = priceList.Store(sale.StoreId);
            var original = Original(sale);
            if (string.IsNullOrEmpty(sale.Id))
                sale.Id = Guid.NewGuid().ToString("N");
            if (string.IsNullOrEmpty(sale.CurrencyCode))
                sale.CurrencyCode = store.cu;
            if (string.IsNullOrEmpty(sale.BusinessTAXCode))
                sale.BusinessTAXCode = store.tg;

            var items = new Dictionary<TransactionPOSLine, Item>();
            foreach (var line in sale.TransactionLines.Where(l => l.LineType == LineType.Item && (!string.IsNullOrEmpty(l.ItemId) || !string.IsNullOrEmpty(l.BarcodeId))))
            {
                items[line] = PriceLine(sale, line, original);
            }

            ShareTotalDiscount(sale, items);

            foreach (var line in ItemLines(sale))
            {
                var taxPercent = priceList.TaxPercent(sale.BusinessTAXCode, line.TAXProductCode);
                var amount = Gross(line) - line.DiscountAmount;
                line.NetAmount = Math.Round(amount / (1m + taxPercent / 100m), 2);
                line.TAXAmount = amount - line.NetAmount;
                line.NetPrice = Math.Round(line.Price / (1m + taxPercent / 100m), 2);
            }

            AddTotals(sale);
            sale.WarningMessageRO = string.Join(" ", items.Where(i => i.Value.BoP).Select(i => "Item " + i.Value.Id + " is blocked."));
            return sale;
        }

        /// <summary>
        /// Sets the sale's totals from its valid lines as they stand.
        /// </summary>
        public static void AddTotals(TransactionPOS sale)
        {
            var valid = sale.TransactionLines.Where(l => l.EntryStatus == EntryStatus.Valid).ToList();
            var itemLines = valid.Where(l => l.LineType == LineType.Item && !string.IsNullOrEmpty(l.ItemId)).ToList();
            sale.IncomeExpAmount = valid.Where(l => l.LineType == LineType.IncomeExpense).Sum(l => l.NetAmount);
            sale.NetAmountRO = itemLines.Sum(l => l.NetAmount) + sale.IncomeExpAmount;
            sale.GrossAmountRO = itemLines.Sum(l => l.NetAmount + l.TAXAmount) + sale.IncomeExpAmount;
            // Every discount on the lines (periodic, line and total): the POS adds it to the total to get the amount before discounts.
            sale.LineDiscountRO = itemLines.Sum(l => l.DiscountAmount);
        }

        private static IEnumerable<TransactionPOSLine> ItemLines(TransactionPOS sale)
        {
            return sale.TransactionLines.Where(l => l.LineType == LineType.Item && !string.IsNullOrEmpty(l.ItemId));
        }

        private static decimal Gross(TransactionPOSLine line)
        {
            return line.Price * (line.IsReturnLine ? -Math.Abs(line.Quantity) : line.Quantity);
        }

        private TransactionPOS Original(TransactionPOS sale)
        {
            if (string.IsNullOrEmpty(sale.RefundedReceiptNo))
                return null;
            var original = data.Sales.FirstOrDefault(s => s.ReceiptNumber == sale.RefundedReceiptNo);
            if (original == null)
                throw new DordaViaException(StatusCode.TransactionNotFound, "Transaction " + sale.RefundedReceiptNo + " not found", null);
            return original;
        }

        private Item PriceLine(TransactionPOS sale, TransactionPOSLine line, TransactionPOS original)
        {
            string variantId = line.VariantId;
            string uom = line.Uom;
            var item = priceList.Resolve(line.BarcodeId, line.ItemId, ref variantId, ref uom);
            line.ItemId = item.Id;
            line.VariantId = variantId ?? "";
            line.Uom = uom;
            line.ItemDescriptionRO = item.Des;
            line.TAXProductCode = item.TIG;
            line.TAXBusinessCode = sale.BusinessTAXCode;
            line.CurrencyCode = sale.CurrencyCode;
            line.CurrencyFactor = 1m;
            line.TransactionLineDiscounts.Clear();
            line.DiscountAmount = 0m;
            line.DiscountPercent = 0m;

            var paid = original == null || !line.IsReturnLine ? null
                : original.TransactionLines.FirstOrDefault(l => l.LineNumber == line.OrigTransLineNo && l.ItemId == item.Id);
            if (paid != null)
            {
                line.Price = paid.Price;
                if (paid.DiscountAmount != 0m && paid.Quantity != 0m)
                    AddDiscount(line, DiscountType.LineDiscount, Math.Round(paid.DiscountAmount / paid.Quantity * -Math.Abs(line.Quantity), 2), "Discount on the original sale");
                return item;
            }

            line.Price = line.ManualPrice != 0m ? line.ManualPrice : priceList.UnitPrice(sale.StoreId, item, line.VariantId, uom, sale.CustDiscGroup);
            if (item.NDA)
                return item;

            var gross = Gross(line);
            var periodic = line.ManualPrice != 0m ? null : priceList.PeriodicDiscount(sale.StoreId, item, line.VariantId, uom, sale.CustDiscGroup, line.Quantity);
            if (periodic != null)
                AddDiscount(line, DiscountType.Disc, Math.Round(gross * periodic.Dis / 100m, 2), "Offer " + periodic.ON);

            if (line.ManualDiscountPercent > 0m)
                AddDiscount(line, DiscountType.LineDiscount, Math.Round((gross - line.DiscountAmount) * line.ManualDiscountPercent / 100m, 2), "Line discount");
            else if (line.ManualDiscountAmount > 0m)
                AddDiscount(line, DiscountType.LineDiscount, Math.Min(line.ManualDiscountAmount, Math.Abs(gross - line.DiscountAmount)) * Math.Sign(gross), "Line discount");
            return item;
        }

        /// <summary>
        /// Spreads the total discount over the valid lines that allow discounts, in proportion to their amounts.
        /// </summary>
        private void ShareTotalDiscount(TransactionPOS sale, Dictionary<TransactionPOSLine, Item> items)
        {
            var lines = items.Where(i => !i.Value.NDA && i.Key.EntryStatus == EntryStatus.Valid).Select(i => i.Key).ToList();
            var baseAmount = lines.Sum(l => Gross(l) - l.DiscountAmount);
            if (baseAmount <= 0m)
                return;
            var total = sale.ManualTotalDiscAmount > 0m ? Math.Min(sale.ManualTotalDiscAmount, baseAmount)
                : Math.Round(baseAmount * sale.ManualTotalDiscPercent / 100m, 2);
            var left = total;
            for (int i = 0; i < lines.Count && total > 0m; i++)
            {
                var share = i == lines.Count - 1 ? left : Math.Round(total * (Gross(lines[i]) - lines[i].DiscountAmount) / baseAmount, 2);
                AddDiscount(lines[i], DiscountType.TotalDiscount, share, "Total discount");
                left -= share;
            }
        }

        private static void AddDiscount(TransactionPOSLine line, DiscountType type, decimal amount, string description)
        {
            if (amount == 0m)
                return;
            var gross = Gross(line);
            line.TransactionLineDiscounts.Add(new TransactionPOSLineDisc
            {
                LineNumber = line.LineNumber,
                No = (line.TransactionLineDiscounts.Count + 1).ToString(),
                DiscountType = type,
                PeriodicDiscType = PeriodicDiscType.None,
                DiscountAmount = amount,
                DiscountPercent = gross != 0m ? Math.Round(amount / gross * 100m, 2) : 0m,
                Description = description
            });
            line.DiscountAmount += amount;
            line.DiscountPercent = gross != 0m ? Math.Round(line.DiscountAmount / gross * 100m, 2) : 0m;
        }
    }
}
