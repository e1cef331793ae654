// Stand-in for the DordaVia back-office service client library: the POS proxy's transaction calls, answered in-process by
// the back office (DordaViaServicePCL.BackOffice): calculation, posting, suspending, hospitality orders, look-ups and
// offline sales sent up. A sale or suspension it does not have gives status 1625 (TransactionNotFound).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DordaVia.Contracts.Data;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL.BackOffice;

namespace DordaViaServicePCL
{
    public partial class POS
    {
        public TransactionPOS TransactionCalc(TransactionPOS request)
        {
            return BackOfficeStore.Read(data => new SaleCalculator(data).Calculate(request));
        }

        public TransactionPOS TransactionPost(TransactionPOS request)
        {
            return BackOfficeStore.Change(data => Store(data, new SaleCalculator(data).Calculate(request)));
        }

        /// <summary>
        /// Stores a sale the POS priced itself (offline), as it was priced.
        /// </summary>
        public TransactionPOS TransactionPostPreCalc(TransactionPOS request)
        {
            return BackOfficeStore.Change(data =>
            {
                var sale = DordaVia.Common.Util.JsonText.Deserialize<TransactionPOS>(DordaVia.Common.Util.JsonText.Serialize(request));
                if (string.IsNullOrEmpty(sale.Id))
                    sale.Id = Guid.NewGuid().ToString("N");
                SaleCalculator.AddTotals(sale);
                return Store(data, sale);
            });
        }

        /// <summary>
        /// Prices a refund of lines of a stored sale at what was paid for them; refuses more than is left to refund.
        /// </summary>
        public TransactionPOS TransactionRefund(TransactionPOS request)
        {
            return BackOfficeStore.Read(data =>
            {
                var refund = new SaleCalculator(data).Calculate(request);
                var original = data.Sales.FirstOrDefault(s => s.ReceiptNumber == refund.RefundedReceiptNo);
                var views = new SaleViews(data);
                foreach (var line in SaleViews.SoldLines(refund).Where(l => l.IsReturnLine && original != null))
                {
                    var sold = SaleViews.SoldLines(original).FirstOrDefault(l => l.LineNumber == line.OrigTransLineNo);
                    var left = sold == null ? 0m : sold.Quantity - views.RefundedQuantity(original, sold.LineNumber);
                    if (Math.Abs(line.Quantity) > left)
                        throw new DordaViaException(StatusCode.UnknownError, "Only " + left.ToString(CultureInfo.InvariantCulture) + " of line " + line.OrigTransLineNo + " can be refunded", null);
                }
                return refund;
            });
        }

        public void TransactionSuspend(TransactionPOS request, string identifier)
        {
            BackOfficeStore.Change(data =>
            {
                if (data.Suspended.Any(s => s.Identifier == identifier))
                    throw new DordaViaException(StatusCode.UnknownError, "A transaction is already suspended as " + identifier, null);
                data.Suspended.Add(new SuspendedSale { Identifier = identifier, Date = DateTime.Now, Transaction = new SaleCalculator(data).Calculate(request) });
            });
        }

        /// <summary>
        /// Recalls a suspended sale by its identifier (or its id); it is no longer suspended afterwards.
        /// </summary>
        public TransactionPOS TransactionGetSuspended(string id)
        {
            return BackOfficeStore.Change(data =>
            {
                var suspended = data.Suspended.FirstOrDefault(s => s.Identifier == id || s.Transaction.Id == id);
                if (suspended == null)
                    throw NotFound(id);
                data.Suspended.Remove(suspended);
                return suspended.Transaction;
            });
        }

        public List<DordaVia.Contracts.Data.POS.SuspendedTransaction> SuspendedTransactionsByStoreId(string storeId)
        {
            return BackOfficeStore.Read(data => data.Suspended.Where(s => s.Transaction.StoreId == storeId).Select(s =>
            {
                var store = data.Stores.FirstOrDefault(x => x.Id == s.Transaction.StoreId);
                return new DordaVia.Contracts.Data.POS.SuspendedTransaction
                {
                    Id = s.Identifier,
                    SearchKey = s.Identifier,
                    ReceiptNumber = s.Transaction.ReceiptNumber,
                    Date = s.Date,
                    Amount = s.Transaction.GrossAmountRO,
                    NetAmount = s.Transaction.NetAmountRO,
                    VatAmount = s.Transaction.GrossAmountRO - s.Transaction.NetAmountRO,
                    DiscountAmount = SaleViews.SoldLines(s.Transaction).Sum(l => l.DiscountAmount),
                    CurrencyCode = s.Transaction.CurrencyCode,
                    CustomerId = s.Transaction.CustomerId,
                    StoreId = s.Transaction.StoreId,
                    StoreName = store != null ? store.Name : "",
                    Terminal = s.Transaction.TerminalId,
                    Staff = s.Transaction.StaffId
                };
            }).ToList());
        }

        /// <summary>
        /// Keeps a hospitality order (priced) under its id, giving it an order number the first time.
        /// </summary>
        public TransactionPOS TransactionSave(TransactionPOS request)
        {
            return BackOfficeStore.Change(data =>
            {
                var order = new SaleCalculator(data).Calculate(request);
                if (string.IsNullOrEmpty(order.ReceiptNumber))
                    order.ReceiptNumber = NextReceiptNumber(data, order.TerminalId);
                data.SavedOrders.RemoveAll(o => o.Id == order.Id);
                data.SavedOrders.Add(order);
                return order;
            });
        }

        public TransactionPOS TransactionGetSaved(string id)
        {
            return BackOfficeStore.Read(data =>
            {
                var order = data.SavedOrders.FirstOrDefault(o => o.Id == id || o.ReceiptNumber == id);
                if (order == null)
                    throw NotFound(id);
                return order;
            });
        }

        /// <summary>
        /// Takes one guest's lines out of a saved order into a sale of their own, which it returns priced.
        /// </summary>
        public TransactionPOS TransactionSplitPay(TransactionSplit request)
        {
            return BackOfficeStore.Change(data =>
            {
                var order = data.SavedOrders.FirstOrDefault(o => o.Id == request.Id || o.ReceiptNumber == request.ReceiptNumber);
                if (order == null)
                    throw NotFound(request.Id);
                var guestLines = request.TransactionSplitLines.Where(l => l.GuestId == request.GuestId).Select(l => l.LineNumber).ToList();
                var split = DordaVia.Common.Util.JsonText.Deserialize<TransactionPOS>(DordaVia.Common.Util.JsonText.Serialize(order));
                split.Id = Guid.NewGuid().ToString("N");
                split.ReceiptNumber = "";
                split.StoreId = request.StoreNo ?? order.StoreId;
                split.TerminalId = request.TerminalNo ?? order.TerminalId;
                split.StaffId = request.StaffNo ?? order.StaffId;
                split.TransactionLines.RemoveAll(l => !guestLines.Contains(l.LineNumber));
                split.TenderLines.Clear();
                order.TransactionLines.RemoveAll(l => guestLines.Contains(l.LineNumber));
                var calculator = new SaleCalculator(data);
                data.SavedOrders[data.SavedOrders.IndexOf(order)] = calculator.Calculate(order);
                return calculator.Calculate(split);
            });
        }

        public List<Transaction> TransactionSearch(string cardId, string accountId, string search)
        {
            return BackOfficeStore.Read(data =>
            {
                var views = new SaleViews(data);
                return data.Sales
                    .Where(s => (!string.IsNullOrEmpty(cardId) && s.CardNumber == cardId) || (!string.IsNullOrEmpty(accountId) && s.CustomerId == accountId))
                    .Select(views.Display)
                    .Where(t => string.IsNullOrEmpty(search) || t.ReceiptNumber.Contains(search)
                        || t.SaleLines.Any(l => (l.ItemDescription ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0))
                    .OrderByDescending(t => t.Date)
                    .ToList();
            });
        }

        public Transaction TransactionByReceiptNumber(string storeId, string terminalId, string receiptNumber)
        {
            return BackOfficeStore.Read(data => new SaleViews(data).Display(FindSale(data, storeId, terminalId, receiptNumber)));
        }

        public TransactionsGetLatestResponse TransactionsGetLatest(TransactionsGetLatestRequest request)
        {
            return BackOfficeStore.Read(data =>
            {
                var sales = data.Sales.Where(s => (string.IsNullOrEmpty(request.StoreId) || s.StoreId == request.StoreId)
                        && (string.IsNullOrEmpty(request.TerminalId) || s.TerminalId == request.TerminalId)
                        && (string.IsNullOrEmpty(request.ReceiptNumber) || s.ReceiptNumber == request.ReceiptNumber)
                        && request.TransType != TransactionsGetLatestRequest.TransactionType.ThinClientOnly)
                    .OrderByDescending(s => s.TransactionDate).ThenByDescending(s => int.Parse(s.TransactionNumber, CultureInfo.InvariantCulture));
                return new TransactionsGetLatestResponse
                {
                    LatestTransactions = (request.NumberOfTransactionsToGet > 0 ? sales.Take(request.NumberOfTransactionsToGet) : sales)
                        .Select(s => new TransactionGetLatestResponseLine
                        {
                            Id = s.Id,
                            TransactionNo = s.TransactionNumber,
                            ReceiptNo = s.ReceiptNumber,
                            StoreId = s.StoreId,
                            TerminalId = s.TerminalId,
                            MemberCardNo = s.CardNumber,
                            CurrencyCode = s.CurrencyCode,
                            TransAmount = SaleViews.Text(s.GrossAmountRO),
                            TransDate = s.TransactionDate
                        }).ToList()
                };
            });
        }

        public TransactionGetInfoResponse TransactionGetInfo(TransactionGetInfoRequest request)
        {
            return BackOfficeStore.Read(data => new SaleViews(data).Journal(FindSale(data, request.StoreId, request.TerminalId, request.TransactionId)));
        }

        /// <summary>
        /// Takes in a sale the POS made offline; refuses one whose receipt number (or id) it already has.
        /// </summary>
        public void ReplicateTransaction(ReplicateTransaction transaction)
        {
            BackOfficeStore.Change(data =>
            {
                if (data.Sales.Any(s => s.ReceiptNumber == transaction.RNo || s.Id == transaction.Id))
                    throw new DordaViaException(StatusCode.ReceiptIdExists, "Receipt " + transaction.RNo + " already exists", null);
                data.OfflineSales.Add(transaction);
                var sale = new TransactionPOS
                {
                    Id = transaction.Id,
                    ReceiptNumber = transaction.RNo,
                    StoreId = transaction.SId,
                    TerminalId = transaction.TId,
                    StaffId = transaction.StaId,
                    TransactionDate = transaction.Da,
                    CurrencyCode = transaction.CC,
                    CurrencyFactor = (decimal)transaction.CF,
                    BusinessTAXCode = transaction.BTC,
                    CustomerId = transaction.CId,
                    CustDiscGroup = transaction.CDG,
                    CardNumber = transaction.MCN,
                    ManualTotalDiscAmount = transaction.MTA,
                    ManualTotalDiscPercent = transaction.MTDP
                };
                foreach (var line in transaction.TransactionLines)
                {
                    sale.TransactionLines.Add(new TransactionPOSLine
                    {
                        LineNumber = line.LNo,
                        LineType = line.LT == ReplicateTransactionLine.TypeLine.IncomeExpenseAccount ? LineType.IncomeExpense
                            : line.LT == ReplicateTransactionLine.TypeLine.PublishedOffer ? LineType.Coupon : LineType.Item,
                        EntryStatus = line.ES == 1 ? EntryStatus.Voided : EntryStatus.Valid,
                        ItemId = line.LT == ReplicateTransactionLine.TypeLine.PublishedOffer ? "" : line.Num,
                        CouponId = line.LT == ReplicateTransactionLine.TypeLine.PublishedOffer ? line.Num : null,
                        BarcodeId = line.Bc,
                        VariantId = line.VC,
                        Uom = line.UI,
                        CurrencyCode = line.CC,
                        Quantity = line.Qua,
                        IsReturnLine = line.IRL,
                        Price = line.Pr,
                        NetPrice = line.NP,
                        NetAmount = line.NA,
                        TAXAmount = line.TA,
                        DiscountAmount = line.DA,
                        DiscountPercent = line.DP,
                        ManualPrice = line.MP,
                        ManualDiscountAmount = line.MDA,
                        ManualDiscountPercent = line.MDP,
                        TAXProductCode = line.TPC,
                        TAXBusinessCode = line.TBC,
                        EFTTransactionNo = line.EFTNo
                    });
                }
                SaleCalculator.AddTotals(sale);
                Store(data, sale);
            });
        }

        private static TransactionPOS Store(BackOfficeData data, TransactionPOS sale)
        {
            if (data.Sales.Any(s => s.Id == sale.Id))
                throw new DordaViaException(StatusCode.ReceiptIdExists, "Transaction " + sale.Id + " is already posted", null);
            sale.TransactionNumber = (++data.LastTransactionNo).ToString(CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(sale.ReceiptNumber))
                sale.ReceiptNumber = NextReceiptNumber(data, sale.TerminalId);
            if (sale.TransactionDate == DateTime.MinValue)
                sale.TransactionDate = DateTime.Now;
            data.Sales.Add(sale);
            return sale;
        }

        /// <summary>
        /// The terminal id followed by the back office's next receipt number, eight digits.
        /// </summary>
        private static string NextReceiptNumber(BackOfficeData data, string terminalId)
        {
            return terminalId + (++data.LastReceiptNo).ToString("D8", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A stored sale by receipt number, transaction number or id, within the store and terminal when they are given.
        /// </summary>
        private static TransactionPOS FindSale(BackOfficeData data, string storeId, string terminalId, string number)
        {
            var sale = data.Sales.FirstOrDefault(s => (string.IsNullOrEmpty(storeId) || s.StoreId == storeId)
                && (string.IsNullOrEmpty(terminalId) || s.TerminalId == terminalId)
                && !string.IsNullOrEmpty(number) && (s.ReceiptNumber == number || s.TransactionNumber == number || s.Id == number));
            if (sale == null)
                throw NotFound(number);
            return sale;
        }

        private static DordaViaException NotFound(string id)
        {
            return new DordaViaException(StatusCode.TransactionNotFound, "Transaction " + id + " not found", null);
        }
    }
}
