/*
 * Extends the retail transaction with table service: the table, covers, seating capacity and hosp
 * type, plus the ids of the terminal's user, store and terminal. The kitchen properties scan the
 * sale lines and share SaleLineContainsUnsentItem as their per-line test of whether something
 * still has to go to the kitchen. Seat handling goes through a CoverSeatUtility built over the
 * same sale line list. Split payment goes through a private SplitBillUtility that remembers the
 * marked lines and the seat that pays. Lines are marked first, which also fixes the paying seat if
 * none is set, and SplitBillPrepareForSplitPay then moves the marked lines onto that seat.
 */
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Price;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Tax;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public class HospTransaction : RetailTransaction
    {
        /// <summary>
        /// Both this and prepayment start at zero in the store currency in every constructor; the
        /// rebuilding constructor does not restore them either.
        /// </summary>
        protected Money incomeExpAmount;
        protected Money prepayment;

        protected string tableId;
        protected int numberOfCovers;
        protected string diningTableDescription;
        protected int maxSeatingCapacity;
        protected string hospTypeId;
        protected string staffId;
        protected string storeId;
        protected string terminalId;

        /// <summary>
        /// Built in the constructors and in BuildFromDTO from the covers, capacity and sale lines
        /// of that moment; the NumberOfCovers and MaxSeatingCapacity setters do not rebuild it.
        /// </summary>
        public CoverSeatUtility CoverSeatUtility { get; set; }

        /// <summary>
        /// Only the terminal, the calculators and the table fields of transToCopy reach the main
        /// constructor, so its lines and payments are not passed on, and the staff id is read again
        /// from the terminal's current user.
        /// </summary>
        public HospTransaction(HospTransaction transToCopy)
            : this(transToCopy.terminal, transToCopy.priceCalculator, transToCopy.taxCalculator, transToCopy.tableId, transToCopy.diningTableDescription, transToCopy.numberOfCovers, transToCopy.maxSeatingCapacity, transToCopy.hospTypeId)
        { }

        public HospTransaction(Terminal terminal, PriceCalculator priceCalculator, TaxCalculator taxCalculator, string tableId, string tableDescription , int numberOfCovers, int maxSeatingCapacity, string hospTypeId) : base(terminal, priceCalculator, taxCalculator)
        {
            this.incomeExpAmount      = new Money(0M, this.terminal.Store.Currency);
            this.prepayment           = new Money(0M, this.terminal.Store.Currency);
            this.tableId              = tableId;
            this.numberOfCovers       = numberOfCovers;
            this.diningTableDescription = tableDescription;
            this.maxSeatingCapacity   = maxSeatingCapacity;
            this.hospTypeId           = hospTypeId;
            this.staffId              = terminal.User.Id;
            this.storeId              = terminal.Store.Id;
            this.terminalId           = terminal.Id;

            // Created after the fields are set because it reads NumberOfCovers and
            // MaxSeatingCapacity through the properties; built earlier, it would get zeros.
            CoverSeatUtility = new CoverSeatUtility(this.NumberOfCovers, this.MaxSeatingCapacity, this.SaleLines);
            // A new split state has no paying seat (-1) and no marked lines.
            this.splitBillUtility = new SplitBillUtility();
        }

        /// <summary>
        /// Restores a stored transaction through the base constructor; the staff, store and
        /// terminal ids come from the terminal field that the base has set, not from the stored
        /// data.
        /// </summary>
        public HospTransaction(RetailTransaction originalTransaction, string id, string transactionNumber, string receiptNumber, DateTime transactionDate, TotalDiscount totalDiscount,
                                   string loyaltyCardNumber, string customerId, List<SaleLine> saleLines, List<IncomeExpenseLine> incomeExpenseLines,
                                    List<TenderLine> tenderLines, bool isDirty, string tableId, string tableDescription , int numberOfCovers, int maxSeatingCapacity, string hospTypeId)
            : base(originalTransaction, id, transactionNumber, receiptNumber, transactionDate, totalDiscount, loyaltyCardNumber, customerId, saleLines, incomeExpenseLines, tenderLines, isDirty)
        {
            this.incomeExpAmount      = new Money(0M, terminal.Store.Currency);
            this.prepayment           = new Money(0M, terminal.Store.Currency);
            this.tableId              = tableId;
            this.numberOfCovers       = numberOfCovers;
            this.diningTableDescription = tableDescription;
            this.maxSeatingCapacity   = maxSeatingCapacity;
            this.hospTypeId           = hospTypeId;
            this.staffId              = terminal.User.Id;
            this.storeId              = terminal.Store.Id;
            this.terminalId           = terminal.Id;
            
            CoverSeatUtility = new CoverSeatUtility(this.NumberOfCovers, this.MaxSeatingCapacity, this.SaleLines);
            this.splitBillUtility = new SplitBillUtility();
        }

        public Money IncomeExpAmount
        {
            get { return this.incomeExpAmount; }
            set { this.incomeExpAmount = value; }
        }

        public Money PrePayment
        {
            get { return this.prepayment; }
            set { this.prepayment = value; }
        }

        public string TableId
        {
            get { return tableId; }
            set { tableId = value; }
        }

        public int NumberOfCovers
        {
            get { return numberOfCovers; }
            set { numberOfCovers = value; }
        }

        public string DiningTableDescription
        {
            get { return diningTableDescription; }
            set { diningTableDescription = value; }
        }

        public int MaxSeatingCapacity
        {
            get { return maxSeatingCapacity; }
            set { maxSeatingCapacity = value; }
        }

        public string HospTypeId
        {
            get { return hospTypeId; }
            set { hospTypeId = value; }
        }

        public string StaffId
        {
            get { return staffId; }
            set { staffId = value; }
        }

        public string StoreId
        {
            get { return storeId; }
            set { storeId = value; }
        }

        public string TerminalId
        {
            get { return terminalId; }
            set { terminalId = value; }
        }
             /// <summary>
             /// Runs after the base has loaded the lines so the rebuilt CoverSeatUtility sees both
             /// the new covers and the new lines; staff, store and terminal ids and the split-bill
             /// state are left as they were.
             /// </summary>
             public override void BuildFromDTO(TransactionDTO dto)
        {
            base.BuildFromDTO(dto);
    
            TableId                 = dto.TableId;
            NumberOfCovers          = dto.NumberOfCovers;
            DiningTableDescription  = dto.DiningTableDescription;
            MaxSeatingCapacity      = dto.MaxSeatingCapacity;
            HospTypeId              = dto.HospTypeId;
            CoverSeatUtility = new CoverSeatUtility(this.NumberOfCovers, this.MaxSeatingCapacity, this.SaleLines);
        }
        
        public bool ContainsMenuTypes
        {
            get {
                foreach (SaleLine saleLine in this.SaleLines)
                {
                    // Valid Items will be HospItems, but also check for the object below if in doubt.
                    if (saleLine.Item is HospItem && (saleLine.Item as HospItem).MenuType != null) { return true; }
                }
                return false;
            }
        }

        private bool SaleLineContainsUnsentItem(SaleLine sl)
        {
            // Voided lines are ruled out first, so none of the tests below can report a voided
            // line as unsent.
            if (sl.Voided) { return false; }
            // An empty kitchen status is treated as never sent, just like a status that asks to be
            // sent.
            if ( KitchenStatus.ShouldPromptSendToKitchen(sl.LineKitchenStatusRO)  || sl.LineKitchenStatusRO == "") { return true; }
            foreach (HospStandardText ft in sl.FreeTexts)
            {
                if (ft.ShouldPromptSendToKitchen) { return true; }
            }
            if ((sl.Item is HospItem) && (sl.Item as HospItem).AnyUnsentModifiers) { return true; }
            if (sl.OutOfSyncWithKitchen) { return true; }

            return false;
        }

        public bool ContainsUnsentItems
        {
            get
            {
                foreach (SaleLine saleLine in this.SaleLines)
                {
                    if (SaleLineContainsUnsentItem(saleLine)) {
                        return true;
                    }
                }
                return false;
            }
        }

        // This property is used to decide if a transaction has been sent or not.
        public bool ContainsSentItems
        {
            get
            {
                bool doesTransactionContainSentItems = false;
                foreach (SaleLine saleLine in this.SaleLines)
                {
                    //A voided line counts as sent only when it reached the kitchen before it was voided
                    if (!SaleLineContainsUnsentItem(saleLine)
                        && !(saleLine.Voided && (KitchenStatus.ShouldPromptSendToKitchen(saleLine.LineKitchenStatusRO) || saleLine.LineKitchenStatusRO == "")))
                    {
                        // For example, a voided line with an empty status is skipped, while a
                        // voided line whose status no longer prompts still counts; one qualifying
                        // line is enough.
                        doesTransactionContainSentItems = true;
                    }
                }
                return doesTransactionContainSentItems;
            }
        }

        // This method is used to check if the transaction contains unsent items that have MenuTypes defined
        // different than the MenuTypeNone.
        public bool ContainsUnsentItemsWithMenuTypesOtherThanMenuTypeNone
        {
            get
            {
                foreach (SaleLine saleLine in this.SaleLines)
                {
                    if (SaleLineContainsUnsentItem(saleLine) && saleLine.Item is HospItem)
                    {
                        HospItem item = saleLine.Item as HospItem;
                        // Lines whose item has no menu type, or only the "none" menu type, do not
                        // count.
                        if (item.MenuType != null && !item.MenuType.IsMenuTypeNone) { return true; }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Adds Sale Line with seatId to Sales Transaction
        /// </summary>
        /// <param name="item">Item to add as a SaleLine</param>
        internal void AddSaleLine(Items.Item item, decimal quantity, int seatId)
        {
            // The new line is numbered one past NumberOfSaleLines and takes the pending return
            // flag, which the next line resets so that only this line is a return.
            SaleLine saleline = new SaleLine(this.NumberOfSaleLines + 1, item, quantity, this.terminal.Store.Currency, this.priceCalculator, ReturnNextSaleLine);
            saleline.SeatId = seatId;
            this.saleLines.Add(saleline);
            ReturnNextSaleLine = false;
            // Totals are recalculated before the total-discount check runs, and the transaction is
            // then flagged as changed.
            Calculate(true);
            CheckIfTotalDiscountApplies();
            IsDirty = true;
        }

        public void CalculateAfterTransactionItemModification(HospItem modifiedItem)
        {
            // Matches lines by the item instance, not by id, so only lines that hold this very
            // HospItem are refreshed before the totals are recalculated.
            this.saleLines.Where(x => x.Item == modifiedItem).ToList().ForEach(x => x.HospItemModified());
            base.Calculate(true);
        }

        public void CalculateAfterTransactionItemBuiltFromUnknownItem(HospItem item)
        {
            // Same instance matching as above, used after the item was built from an unknown item.
            this.saleLines.Where(x => x.Item == item).ToList().ForEach(x => x.HospItemBuiltFromUnknownItem());
            base.Calculate(true);
        }

        /// <summary>
        /// These four members hide the base ones with new but only forward to them, so the
        /// behaviour is the same through either reference type.
        /// </summary>
        new public void IncrementQty(int lineNumber) {
            base.IncrementQty(lineNumber);
        }

        new public void DecrementQty(int lineNumber) {
            base.DecrementQty(lineNumber);
        }

        new public void SetQty(int lineNumber, decimal qty) {
            base.SetQty(lineNumber, qty);
        }

        new public void VoidLine(int lineNumber) {
            base.VoidLine(lineNumber);
        }

        public decimal GetItemCount(HospItem item)
        {
            decimal itemCount = 0;
            // Unlike the recalculation methods, this matches by item id and includes voided and
            // return lines; quantities 2 and 1.5 on two matching lines give 3.5.
            IEnumerable<SaleLine> saleLines = this.saleLines.Where(x => x.Item.Id == item.Id);
            foreach (SaleLine sl in saleLines)
            {
                itemCount += sl.Quantity;
            }
            return itemCount;
        }

        public void SetUOM(Int32 Section, Int32 Row, UnitOfMeasure uom)
        {
            // Section picks a seat id from OccupiedSeats and Row picks that seat's line in list
            // order; for example, Section 1 with OccupiedSeats[1] = 3 and Row 0 picks the first
            // line on seat 3, and a Row past that seat's lines throws.
            GetSaleLinesForSeat(this.CoverSeatUtility.OccupiedSeats[Section])[Row].SetUOM(uom);

            Calculate(true);
            CheckIfTotalDiscountApplies();
            IsDirty = true;
        }

        /// <summary>
        /// Returns a list of all the sale lines for a given seat id. id = 0 is default table seat
        /// </summary>
        public List<SaleLine> GetSaleLinesForSeat(int seatId)
        {
            // Keeps the transaction's line order and includes voided lines; seat 0 holds the lines
            // not assigned to any seat.
            return this.saleLines.Where(x => x.SeatId == seatId).ToList();
        }

        public string SplitBillGetFormattedNetAmountWithTaxToPayString()
        {
            // Recalculating first keeps each line's NetAmountWithTax current; return lines
            // subtract, so marked lines of 10.00 plus a 2.50 return give 7.50.
            base.Calculate(true);
            decimal sumNetWithTax = 0m;
            foreach (var sl in SplitBillGetSaleLinesMarkedToPay())
            {
                if (!sl.Voided)
                {
                    if (sl.IsReturnLine)
                        sumNetWithTax -= sl.NetAmountWithTax.Value;
                    else
                        sumNetWithTax += sl.NetAmountWithTax.Value;
                }
            }
            return new Money(sumNetWithTax, NetAmountWithTax.Currency).RoundForDisplay();
        }

        public string SplitBillGetFormattedNetAmountWithTaxNotToPayString()
        {
            // The mirror of the sum above over the unmarked lines; together the two cover every
            // non-voided line.
            base.Calculate(true);
            decimal sumNetWithTax = 0m;
            foreach (var sl in SplitBillGetSaleLinesNotMarkedToPay())
            {
                if (!sl.Voided)
                {
                    if (sl.IsReturnLine)
                        sumNetWithTax -= sl.NetAmountWithTax.Value;
                    else
                        sumNetWithTax += sl.NetAmountWithTax.Value;
                }
            }
            return new Money(sumNetWithTax, NetAmountWithTax.Currency).RoundForDisplay();
        }

        // BEGIN SPLITTED BILL UTILITY CODE
        private SplitBillUtility splitBillUtility;

        public bool SplitBillIsSeatToPayDefined { get { return splitBillUtility.IsSeatToPayDefined; } }

        public void SplitBillSetSeatToPay(int seatToPay)
        {
            splitBillUtility.SeatToPay = seatToPay;
        }

        public int SplitBillGetSeatToPay(int numberOfPossibleCovers)
        {
            // The table seat (0) maps to the first seat after the covers, for example 5 with 4
            // covers; an undefined seat comes back as -1.
            if (splitBillUtility.SeatToPay == SplitBillUtility.TABLE_SEAT_ID)
                return numberOfPossibleCovers + 1;
            else
                return splitBillUtility.SeatToPay;
        }

        public string SplitBillGetSeatToPayForDisplay { get { return splitBillUtility.SeatToPay.ToString(); } }

        public void SplitBillPrepareForSplitPay(int numberOfPossibleCovers)
        {
            // Does nothing until a line has been marked or a seat has been set.
            if (splitBillUtility.IsSeatToPayDefined)
            {
                if (splitBillUtility.SeatToPay == SplitBillUtility.TABLE_SEAT_ID)
                {
                    // Select all Sale Lines marked to pay and set them as belonging to the first seat after defined seats.
                    foreach (var sl in SaleLines.Where(x => splitBillUtility.IsSaleLineMarkedToPay(x)))
                        sl.SeatId = numberOfPossibleCovers + 1;
                        
                }
                else
                {
                    // Mark all items with current seat to pay for payment.
                    foreach (var sl in SaleLines.Where(x => splitBillUtility.IsSaleLineMarkedToPay(x)))
                        sl.SeatId = splitBillUtility.SeatToPay;

                    // Unmark all not payable items with current seat to pay as belonging to the table seat.
                    foreach (var sl in SaleLines.Where(x => !(splitBillUtility.IsSaleLineMarkedToPay(x)) && x.SeatId == splitBillUtility.SeatToPay))
                        sl.SeatId = SplitBillUtility.TABLE_SEAT_ID;
                }
            }
        }

        public void SplitBillMarkSaleLineToPay(SaleLine sl)
        {
            splitBillUtility.MarkSaleLineToPay(sl);
        }

        public void SplitBillUnMarkSaleLineToPay(SaleLine sl)
        {
            splitBillUtility.UnMarkSaleLineToPay(sl);
        }

        public List<SaleLine> SplitBillGetSaleLinesMarkedToPay(bool getVoidedLines = false)
        {

            List<SaleLine> saleLines = new List<SaleLine>();

            // Either branch gives a new list in the transaction's line order, not in the order the
            // lines were marked.
            if (getVoidedLines)
            {
                saleLines = SaleLines;
            }
            else
            {
                saleLines = SaleLines.Where(x => !x.Voided).ToList();
            }
            
            return saleLines.Where(x => splitBillUtility.IsSaleLineMarkedToPay(x)).ToList();

        }


        public List<SaleLine> SplitBillGetSaleLinesNotMarkedToPay(bool getVoidedLines = false)
        {
            List<SaleLine> saleLines = new List<SaleLine>();

            if (getVoidedLines)
            {
                saleLines = SaleLines;
            }
            else
            {
                saleLines = SaleLines.Where(x => !x.Voided).ToList();
            }

            return saleLines.Where(x => !(splitBillUtility.IsSaleLineMarkedToPay(x))).ToList();
        }

        /// <summary>
        /// Holds the split state for one transaction, where a seat below zero means no paying seat
        /// yet and membership is tested with List.Contains.
        /// </summary>
        private class SplitBillUtility
        {

            private int seatToPay;
            private List<SaleLine> linesToPay { get; set; }

            /// <summary>
            /// Seat id 0 is the table seat, the same default seat used by GetSaleLinesForSeat.
            /// </summary>
            public const int TABLE_SEAT_ID = 0;

            public SplitBillUtility()
            {
                this.seatToPay = -1;
                this.linesToPay = new List<SaleLine>();
            }

            public bool IsSeatToPayDefined
            {
                get
                {
                    if (seatToPay < 0)
                        return false;
                    return true;
                }
            }

            public int SeatToPay
            {
                get
                {
                    return seatToPay;
                }
                set
                {
                    this.seatToPay = value;
                }
            }

            public void MarkSaleLineToPay(SaleLine sl)
            {
                // Marking the same line twice adds it once.
                if (!linesToPay.Contains(sl))
                {
                    this.linesToPay.Add(sl);
                }
                // Only the first marked line sets the paying seat; marking a seat-2 line and then
                // a seat-3 line leaves the seat at 2.
                if (!IsSeatToPayDefined)
                    seatToPay = sl.SeatId;
            }

            public void UnMarkSaleLineToPay(SaleLine sl)
            {
                // Removing a line that was never marked changes nothing in the list, but can still
                // set the seat when none was defined.
                this.linesToPay.Remove(sl);

                if (!IsSeatToPayDefined)
                    seatToPay = sl.SeatId;

                // Once no lines are left, the seat is cleared again, which overrides any seat set
                // just above.
                if (linesToPay.Count() == 0) seatToPay = -1;
            }

            public bool IsSaleLineMarkedToPay(SaleLine sl)
            {
                if (this.linesToPay.Contains(sl))
                {
                    return true;
                }
                return false;
            }
        }

        // END SPLITTED BILL UTILITY CODE
    }
}
