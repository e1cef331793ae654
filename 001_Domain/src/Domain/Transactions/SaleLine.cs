/*
 * Holds one sale line: the item, quantity, unit prices, discounts and hospitality kitchen fields,
 * and computes its gross, discount, net and tax amounts. Every mutator that changes quantity,
 * price, discount or void state sets the dirty flag. Calculate recomputes only while that flag is
 * set, in a fixed order: GetPrices, then gross, then CalculateDiscounts, then CalculateNetAmounts,
 * then CalculateTax. Two flags control what is recomputed. containsExternalPrices makes price
 * lookup be skipped, and containsExternalValues makes discount totals be taken as given and leaves
 * net and tax unchanged. ImportExternalValues and FromRepository set both flags; FromRepository
 * also folds modifier amounts into the stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Price;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Calculators.Tax;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public class SaleLine : BaseLine
    {
        /// <summary>
        /// Set by every mutator that affects amounts; Calculate returns at once while it is false
        /// and clears it once it has finished.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// When true, GetPrices returns without touching unitPrice or unitPriceWithTax, so imported
        /// prices survive a Calculate.
        /// </summary>
        private bool containsExternalPrices;
        /// <summary>
        /// When true, line and total discounts are added as stored, and net amounts and tax keep
        /// their imported values; quantity, discount and void changes reset it to false.
        /// </summary>
        private bool containsExternalValues;

        /// <summary>
        /// Assigned only by the item-based constructor and used by GetPrices for retail items.
        /// </summary>
        private PriceCalculator priceCalculator;

        private Items.Item item;

        public Items.Item Item
        {
            get => item;
            // Replacing the item does not set dirty, so amounts stay as they are until some
            // mutator marks the line for recalculation.
            set
            {
                item = value;
            }
        }

        /// <summary>
        /// Capped at 10000 by IncrementQty and SetQty; DecrementQty checks no lower limit.
        /// </summary>
        private decimal quantity;

        public decimal Quantity => quantity;

        private Money unitPrice;
        private Money unitPriceWithTax;
        private bool priceOverridden;
        public Money UnitPrice => unitPrice;

        public Money UnitPriceWithTax => unitPriceWithTax;

        public bool PriceOverridden => priceOverridden;

        private Money grossAmount;
        public Money GrossAmount => grossAmount;

        private Money grossAmountWithTax;
        public Money GrossAmountWithTax => grossAmountWithTax;

        private Money netAmount;
        public Money NetAmount => netAmount;

        private Money netAmountWithTax;
        public Money NetAmountWithTax => netAmountWithTax;

        private Money taxAmount;
        public Money TaxAmount => taxAmount;

        private TotalDiscount totalDiscount;
        private LineDiscount lineDiscount;
        public LineDiscount LineDiscount => lineDiscount;
        public TotalDiscount TotalDiscount => totalDiscount;



        private List<AutomaticDiscount> automaticDiscounts;
        public List<AutomaticDiscount> AutomaticDiscounts => automaticDiscounts;

        private Money discountAmount;
        public Money DiscountAmount => discountAmount;

        private Money discountAmountWithTax;
        public Money DiscountAmountWithTax => discountAmountWithTax;

        private Money automaticDiscountAmount;
        public Money AutomaticDiscountAmount => automaticDiscountAmount;

        private Money automaticDiscountAmountWithTax;
        public Money AutomaticDiscountAmountWithTax => automaticDiscountAmountWithTax;

        public int OriginalTransactionLineNo { get; set; }

        private int seatId;
        public int SeatId
        {
            get { return seatId; }
            set { seatId = value; }
        }

        private List<HospStandardText> freeTexts;

        /// <summary>
        /// The iterator yields the texts one by one, so callers can read them without getting the
        /// list itself.
        /// </summary>
        public IEnumerable<HospStandardText> FreeTexts
        {
            get
            {
                foreach (HospStandardText t in freeTexts)
                {
                    yield return t;
                }
            }
        }

        /// <summary>
        /// Set to true by Void, Unvoid and every quantity change; nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool outOfSyncWithKitchen;
        public bool OutOfSyncWithKitchen => outOfSyncWithKitchen;

        private string externalIdRO;
        public string ExternalIdRO
        {
            get => externalIdRO;
            private set { externalIdRO = value; }
        }
        private string kitchenRoutingRO;
        public string KitchenRoutingRO
        {
            get => kitchenRoutingRO;
            private set { kitchenRoutingRO = value; }
        }
        private string lineKitchenStatusRO;
        public string LineKitchenStatusRO
        {
            get => lineKitchenStatusRO;
            private set { lineKitchenStatusRO = value; }
        }
        private string lineKitchenStatusCodeRO;
        public string LineKitchenStatusCodeRO
        {
            get => lineKitchenStatusCodeRO;
            private set { lineKitchenStatusCodeRO = value; }
        }
        private string itemDescriptionRO;
        public string ItemDescriptionRO
        {
            get => itemDescriptionRO;
            private set { itemDescriptionRO = value; }
        }
        private string menuTypeIdRO;
        public string MenuTypeIdRO
        {
            get => menuTypeIdRO;
            private set { menuTypeIdRO = value; }
        }
        private string menuTypeCodeRO;
        public string MenuTypeCodeRO
        {
            get => menuTypeCodeRO;
            private set { menuTypeCodeRO = value; }
        }
        public bool IsReturnLine { get; set; }

        /// <summary>
        /// Restores a line from stored amounts exactly as given. dirty stays false and neither item
        /// nor price calculator is set, so Calculate returns without doing anything until a mutator
        /// marks the line dirty.
        /// </summary>
        public SaleLine(int lineNumber, Money unitPrice, Money unitPriceWithTax, decimal qty, LineDiscount lineDiscount, Money netAmount, Money netAmountWithTax,
            Money grossAmount, Money grossAmountWithTax, Money taxAmount, bool priceOverridden, bool voided, Money automaticDiscountAmount, Money automaticDiscountAmountWithTax,
            Money discountAmount, Money discountAmountWithTax, TotalDiscount totalDiscount
            ) : base(lineNumber)
        {
            this.unitPriceWithTax = unitPriceWithTax;
            this.unitPrice = unitPrice;

            this.quantity = qty;
            this.lineDiscount = lineDiscount;

            this.netAmount = netAmount;
            this.netAmountWithTax = netAmountWithTax;
            this.taxAmount = taxAmount;

            this.priceOverridden = priceOverridden;
            this.voided = voided;

            this.grossAmount = grossAmount;
            this.grossAmountWithTax = grossAmountWithTax;

            this.automaticDiscountAmount = automaticDiscountAmount;
            this.automaticDiscountAmountWithTax = automaticDiscountAmountWithTax;

            this.discountAmount = discountAmount;
            this.discountAmountWithTax = discountAmountWithTax;

            this.automaticDiscounts = new List<AutomaticDiscount>();
            this.totalDiscount = totalDiscount;
            this.seatId = 0;
            this.freeTexts = new List<HospStandardText>();
            this.outOfSyncWithKitchen = false;
            this.externalIdRO = String.Empty;
            this.kitchenRoutingRO = String.Empty;
            this.lineKitchenStatusRO = String.Empty;
            this.lineKitchenStatusCodeRO = String.Empty;
            this.menuTypeIdRO = String.Empty;
            this.menuTypeCodeRO = String.Empty;
        }

        /// <summary>
        /// Starts a new line with every amount at zero in the given currency, zero line and total
        /// discounts, and the kitchen status set to KitchenStatus.NOT_SENT. dirty starts true, so
        /// the first Calculate looks up prices and computes every amount.
        /// </summary>
        public SaleLine(int lineNumber, Items.Item item, decimal qty, Currency currency, PriceCalculator priceCalculator, bool isReturnLine = false) : base(lineNumber)
        {
            this.priceCalculator = priceCalculator;
            dirty = true;
            containsExternalPrices = false;
            containsExternalValues = false;
            
            this.item = item;
            quantity = qty;

            unitPriceWithTax = new Money(decimal.Zero, currency);
            unitPrice = new Money(decimal.Zero, currency);

            priceOverridden = false;

            taxAmount = new Money(decimal.Zero, currency);

            grossAmount = new Money(decimal.Zero, currency);
            grossAmountWithTax = new Money(decimal.Zero, currency);

            netAmount = new Money(decimal.Zero, currency);
            netAmountWithTax = new Money(decimal.Zero, currency);

            seatId = 0;
            freeTexts = new List<HospStandardText>();
            outOfSyncWithKitchen = false;

            externalIdRO = String.Empty;
            kitchenRoutingRO = String.Empty;
            lineKitchenStatusRO = KitchenStatus.NOT_SENT;
            lineKitchenStatusCodeRO = String.Empty;
            menuTypeIdRO = String.Empty;
            menuTypeCodeRO = String.Empty;
            IsReturnLine = isReturnLine;
            totalDiscount = new TotalDiscount(currency, decimal.Zero, decimal.Zero, decimal.Zero, "", DiscountEntryType.Amount);
            lineDiscount = new LineDiscount(currency, decimal.Zero, decimal.Zero, decimal.Zero, "", DiscountEntryType.Amount);
            automaticDiscounts = new List<AutomaticDiscount>();

            discountAmount = new Money(decimal.Zero, currency);
            discountAmountWithTax = new Money(decimal.Zero, currency);

            automaticDiscountAmount = new Money(decimal.Zero, currency);
            automaticDiscountAmountWithTax = new Money(decimal.Zero, currency);

            voided = false;
        }
        
        /// <summary>
        /// Voiding changes the kitchen view of the line, so it is marked out of sync and queued for
        /// recalculation.
        /// </summary>
        public void Void()
        {
            Voided = true;
            containsExternalValues = false;
            dirty = true;
            outOfSyncWithKitchen = true;
        }

        public void Unvoid()
        {
            Voided = false;
            containsExternalValues = false;
            dirty = true;
            outOfSyncWithKitchen = true;
        }

        /// <summary>
        /// At 10000 or more the call does nothing. At 9999 one more step is allowed, which gives
        /// exactly 10000.
        /// </summary>
        public void IncrementQty()
        {
            if(quantity >= 10000)
            {
                return;
            }
            quantity += decimal.One;
            containsExternalValues = false;
            dirty = true;
            outOfSyncWithKitchen = true;
        }

        public void DecrementQty()
        {
            // No lower limit is checked here, so repeated calls can take the quantity to zero or
            // below.
            quantity -= decimal.One;
            containsExternalValues = false;
            dirty = true;
            outOfSyncWithKitchen = true;
        }

        public void SetQty(decimal qty)
        {
            // Math.Min caps large values, so 12000 becomes 10000; values below the cap, negatives
            // included, are kept unchanged.
            quantity = Math.Min(qty, 10000);
            containsExternalValues = false;
            dirty = true;
            outOfSyncWithKitchen = true;
        }

        /// <summary>
        /// Writes straight onto the item and does not set dirty.
        /// </summary>
        public void SetUOM(UnitOfMeasure uom)
        {
            Item.UnitOfMeasure = uom;
        }

        /// <summary>
        /// Only the with-tax unit price is set here. GetPrices later keeps it because
        /// priceOverridden is true, and derives unitPrice from it. The kitchen flag is not touched.
        /// </summary>
        public void PriceOverride(decimal price)
        {
            unitPriceWithTax.Value = price;
            priceOverridden = true;
            containsExternalPrices = false;
            containsExternalValues = false;
            dirty = true;
        }

        /// <summary>
        /// Replaces any earlier line discount with an amount-type one; the percentage is zero, so
        /// CalculateLineDiscount takes its fixed-amount branch.
        /// </summary>
        public void SetLineDiscountAmount(decimal discountAmount)
        {
            lineDiscount = new LineDiscount(null, decimal.Zero, discountAmount, decimal.Zero, "", DiscountEntryType.Amount);
            containsExternalValues = false;
            dirty = true;
        }

        /// <summary>
        /// Replaces any earlier line discount with a percentage-type one. A percentage above zero
        /// takes priority in CalculateLineDiscount.
        /// </summary>
        public void SetLineDiscountPercentage(decimal percentage)
        {
            lineDiscount = new LineDiscount(null, decimal.Zero, decimal.Zero, percentage, "", DiscountEntryType.Percentage);
            containsExternalValues = false;
            dirty = true;
        }

        /// <summary>
        /// Replaces the whole total discount. Its net part is derived again from the with-tax
        /// amount on the next Calculate unless external values are set.
        /// </summary>
        public void SetTotalDiscount(decimal discountAmount, decimal percentage, DiscountEntryType discountEntryType)
        {
            totalDiscount = new TotalDiscount(null, decimal.Zero, discountAmount, percentage, "", discountEntryType);
            containsExternalValues = false;
            dirty = true;
        }

        public void UpdateFreeTexts(List<HospStandardText> texts)
        {
            // The list is rebuilt rather than merged, and texts whose Description is already
            // present are skipped; input [A, B, A] gives [A, B].
            freeTexts.Clear();
            foreach (HospStandardText textToAdd in texts)
            {
                int count = freeTexts.Where(x => (x.Description == textToAdd.Description)).Count();
                if(count == 0)
                {
                    freeTexts.Add(textToAdd);
                }
            }
        }

        /// <summary>
        /// Overwrites the values of the existing Money objects and sorts the given discounts by
        /// type. The last LineDiscount or TotalDiscount in the list wins, AutomaticDiscounts
        /// accumulate, and other Discount kinds are ignored. Setting both external flags makes the
        /// next Calculate keep these prices, net and tax figures.
        /// </summary>
        public void ImportExternalValues(decimal unitPrice, decimal unitPriceWithTax, decimal netAmount, decimal netAmountWithTax, decimal taxAmount, List<Discount> discounts)
        {
            this.unitPrice.Value = unitPrice;
            this.unitPriceWithTax.Value = unitPriceWithTax;

            this.netAmount.Value = netAmount;
            this.netAmountWithTax.Value = netAmountWithTax;
            this.taxAmount.Value = taxAmount;

            // Cleared first so that imported automatic discounts replace earlier ones rather than
            // stacking onto them.
            automaticDiscounts.Clear();
            foreach (Discount discount in discounts)
            {
                if (discount is LineDiscount)
                {
                    lineDiscount = (LineDiscount)discount;
                }
                else if (discount is TotalDiscount)
                {
                    totalDiscount = (TotalDiscount)discount;
                }
                else if (discount is AutomaticDiscount)
                {
                    automaticDiscounts.Add((AutomaticDiscount)discount);
                }
            }
            
            containsExternalPrices = true;
            containsExternalValues = true;
            dirty = true;
        }

        /// <summary>
        /// Order matters here. Gross needs the prices, the percentage line discount needs gross,
        /// net needs the discount totals, and tax needs net.
        /// </summary>
        public void Calculate(TaxCalculator taxCalculator, RetailTransaction transaction)
        {
            if (!dirty)
            {
                return;
            }

            GetPrices(taxCalculator, transaction);

            // With unit price 10.00 and quantity 3, gross is 30.00; with-tax gross uses the
            // with-tax unit price in the same way.
            grossAmount.Value = (unitPrice.Value * quantity);
            grossAmountWithTax.Value = (unitPriceWithTax.Value * quantity);


            CalculateDiscounts(taxCalculator, transaction);

            CalculateNetAmounts();

            CalculateTax();


            dirty = false;
        }


        /// <summary>
        /// Fills unitPrice and unitPriceWithTax from the item unless external prices were imported.
        /// Hospitality items take their full price with no tax split. Retail items go through the
        /// price calculator and have tax removed from the with-tax price. Items of any other type
        /// leave prices unchanged.
        /// </summary>
        private void GetPrices(TaxCalculator taxCalculator, RetailTransaction transaction)
        {
            //If external prices have been imported (V2 prepared orders)
            if (containsExternalPrices)
            {
                return;
            }

            // Recipe, Product and Deal are checked in turn for their full price; any other
            // hospitality item falls back to Item.Price.
            if (item is HospItem)
            {
                if (!priceOverridden)
                {
                    Money price;
                    if (item is Recipe)
                    {
                        price = (item as Recipe).GetFullPrice();
                    }
                    else if (item is Product)
                    {
                        price = (item as Product).GetFullPrice();
                    }
                    else if (item is Deal)
                    {
                        price = (item as Deal).GetFullPrice();
                    }
                    else
                    {
                        price = item.Price;
                    }

                    unitPriceWithTax = price;
                }

                // For hospitality items the net unit price equals the with-tax price, so a full
                // price of 12.50 gives unitPrice 12.50.
                unitPrice.Value = unitPriceWithTax.Value;

                return;
            }

            if (item is RetailItem)
            {
                // The tax percentage is turned into a coefficient, so 21 becomes 0.21.
                decimal taxPercentage = taxCalculator.GetItemTaxPercentage(item as RetailItem, transaction) / 100;

                // The item is replaced by the one the price calculator returns, and its Price is
                // then read.
                item = priceCalculator.CalculateItemPrice(item as RetailItem, transaction);

                if (!priceOverridden)
                {
                    unitPriceWithTax = item.Price;
                }
                // A with-tax price of 12.10 at a coefficient of 0.21 gives 12.10 / 1.21 = 10.00.
                unitPrice.Value = unitPriceWithTax.Value / (1 + taxPercentage);
            }
        }


        private void CalculateDiscounts(TaxCalculator taxCalculator,  RetailTransaction transaction)
        {
            // The totals are reset because the code below adds to them; without this, each
            // Calculate would stack the discounts again.
            discountAmountWithTax.Value = 0;
            discountAmount.Value = 0;
            automaticDiscountAmountWithTax.Value = 0;
            automaticDiscountAmount.Value = 0;

            // Only retail items get a tax coefficient. For hospitality items it stays 0, so net
            // discount parts equal their with-tax parts.
            decimal taxPercentageCoefficient = 0;
            if (item is RetailItem)
            {
                taxPercentageCoefficient = taxCalculator.GetItemTaxPercentage(item as RetailItem, transaction) / 100;
            }

            CalculateLineDiscount(taxPercentageCoefficient);
            CalculateTotalDiscount(taxPercentageCoefficient, transaction);

            // Automatic discounts are added with their stored amounts as given, after the line and
            // total discounts.
            foreach (AutomaticDiscount discount in automaticDiscounts)
            {
                automaticDiscountAmountWithTax.Value += discount.AmountWithTax.Value;
                automaticDiscountAmount.Value += discount.Amount.Value;

                discountAmountWithTax.Value += discount.AmountWithTax.Value;
                discountAmount.Value += discount.Amount.Value;
            }
        }

        /// <summary>
        /// Adds the line discount to the running discount totals. A zero amount and a zero
        /// percentage together mean there is no discount. Imported values are used as they stand.
        /// </summary>
        private void CalculateLineDiscount(decimal taxPercentageCoefficient)
        {
            if(lineDiscount.AmountWithTax.Value == 0 && lineDiscount.Percentage == 0)
            {
                return;
            }

            if (containsExternalValues)
            {
                discountAmountWithTax.Value += lineDiscount.AmountWithTax.Value;
                discountAmount.Value += lineDiscount.Amount.Value;
                return;
            }

            // The percentage is applied to gross with tax after automatic and total discounts have
            // been taken off. Gross 30.00, automatic 2.00 and total 3.00 leave 25.00, and 10% of
            // that gives 2.50 with tax, which is 2.50 / 1.21 ≈ 2.07 net at 21%.
            if (lineDiscount.Percentage > decimal.Zero)
            {
                decimal discountPercentage = lineDiscount.Percentage / 100;

                decimal amountWithTax = (grossAmountWithTax.Value - automaticDiscounts.Sum(discount => discount.AmountWithTax.Value) - totalDiscount.AmountWithTax.Value) * discountPercentage;
                decimal amount = amountWithTax / (1 + taxPercentageCoefficient);

                discountAmountWithTax.Value += amountWithTax;
                discountAmount.Value += amount;
            }
            else if(lineDiscount.AmountWithTax.Value > decimal.Zero)
            {
                discountAmountWithTax.Value += lineDiscount.AmountWithTax.Value;
                discountAmount.Value = lineDiscount.AmountWithTax.Value / (1 + taxPercentageCoefficient);
            }
            
        }

        /// <summary>
        /// Adds the total discount. Without external values, its stored Amount is first rewritten
        /// from the with-tax amount, so 6.05 at 21% becomes 5.00; with external values the imported
        /// Amount is kept.
        /// </summary>
        private void CalculateTotalDiscount(decimal taxPercentageCoefficient, RetailTransaction transaction)
        {
            if(totalDiscount.AmountWithTax.Value == 0 && totalDiscount.Percentage == 0)
            {
                return;
            }

            if (containsExternalValues)
            {
                discountAmountWithTax.Value += totalDiscount.AmountWithTax.Value;
            }
            else
            {
                discountAmountWithTax.Value += totalDiscount.AmountWithTax.Value;
                totalDiscount.Amount.Value = totalDiscount.AmountWithTax.Value / (1 + taxPercentageCoefficient);
            }

            discountAmount.Value += totalDiscount.Amount.Value;
        }

        /// <summary>
        /// Net is gross minus discounts, so 30.00 minus a 5.00 discount gives 25.00; imported net
        /// values are left as they are.
        /// </summary>
        private void CalculateNetAmounts()
        {
            if (!containsExternalValues)
            {
                netAmount.Value = grossAmount.Value - discountAmount.Value;
                netAmountWithTax.Value = grossAmountWithTax.Value - discountAmountWithTax.Value;
            }
        }

        /// <summary>
        /// Tax is the difference between net with tax and net, so 30.25 minus 25.00 gives 5.25.
        /// </summary>
        private void CalculateTax()
        {
            if (!containsExternalValues)
            {
                taxAmount = netAmountWithTax - netAmount;
            }
        }

        /// <summary>
        /// Sets the kitchen and menu read-only fields through their private setters. dirty is not
        /// set, because none of these feed the amount calculation.
        /// </summary>
        public void SetHMPOSReadOnlyFields(string externalId, string kitchenRouting, string lineKitchenStatus, string lineKitchenStatusCode, string itemDescription, string menuTypeId, string menuTypeCode)
        {
            ExternalIdRO = externalId;
            KitchenRoutingRO = kitchenRouting;
            LineKitchenStatusRO = lineKitchenStatus;
            LineKitchenStatusCodeRO = lineKitchenStatusCode;
            ItemDescriptionRO = itemDescription;
            MenuTypeIdRO = menuTypeId;
            MenuTypeCodeRO = menuTypeCode;
        }

        /// <summary>
        /// Clearing containsExternalPrices makes the next Calculate read prices from the changed
        /// item again. containsExternalValues is left as it is, so imported net and tax amounts
        /// still stand unless another mutator clears it.
        /// </summary>
        public void HospItemModified()
        {
            dirty = true;
            containsExternalPrices = false;
        }

        /// <summary>
        /// Only queues a recalculation; both external flags keep their current values.
        /// </summary>
        public void HospItemBuiltFromUnknownItem()
        {
            dirty = true;
        }

        /// <summary>
        /// Rebuilds a stored line. The item-based constructor supplies zeroed amounts and dirty set
        /// to true. Stored state, texts and discounts are then applied, and the stored prices and
        /// amounts, plus any modifier amounts, are written in as external values.
        /// </summary>
        public static SaleLine FromRepository(int lineNumber, Items.Item item, decimal qty, Currency currency, PriceCalculator priceCalculator, bool isReturnLine, bool isVoided,
            decimal manualPrice, List<Discount> discounts, decimal manualDiscountPercentige, decimal manualDiscountAmount, decimal netPrice, decimal price, decimal netAmount, decimal taxAmount, List<HospStandardText> hospStandardTexts, int seatId, string externalIdRO, string kitchenRoutingRO, string lineKitchenStatusRO,
            string lineKitchenStatusCodeRO, string itemDescriptionRO, string menuTypeId, string menuTypeCode)
        {
            SaleLine saleLine = new SaleLine(lineNumber, item, qty, currency, priceCalculator, isReturnLine);
            
            saleLine.voided = isVoided;

            // A zero manual price means there is no override. The override sets priceOverridden,
            // but the with-tax price it writes is later replaced by the stored price.
            if (manualPrice != 0)
            {
                saleLine.PriceOverride(manualPrice);
            }

            saleLine.seatId = seatId;
            saleLine.externalIdRO = externalIdRO;
            saleLine.kitchenRoutingRO = kitchenRoutingRO;
            saleLine.lineKitchenStatusRO = lineKitchenStatusRO;
            saleLine.lineKitchenStatusCodeRO = lineKitchenStatusCodeRO;
            saleLine.itemDescriptionRO = itemDescriptionRO;
            saleLine.menuTypeIdRO = menuTypeId;
            saleLine.menuTypeCodeRO = menuTypeCode;

            saleLine.UpdateFreeTexts(hospStandardTexts);

            decimal modifiersNetPrice = decimal.Zero;
            decimal modifiersPrice = decimal.Zero;

            decimal modifiersNetAmount = decimal.Zero;
            decimal modifiersTaxAmount = decimal.Zero;
            decimal modifiersDiscountAmount = decimal.Zero;

            // For unknown hospitality items, modifier figures are summed into the line's own
            // prices and amounts.
            if (saleLine.Item is UnknownHospItem) //V2 prepared orders
            {
                var unknownHospItem = (UnknownHospItem)saleLine.Item;
                // Modifiers with a non-zero quantity count their unit prices times quantity. A net
                // price of 1.50 at quantity 2 adds 3.00 to modifiersNetPrice.
                foreach (var modifierLine in unknownHospItem.ModifierDTOs.Where(x => x.Qty != decimal.Zero).ToList())
                {
                    modifiersNetAmount += modifierLine.NetAmount;
                    modifiersTaxAmount += modifierLine.TaxAmount;
                    modifiersDiscountAmount += modifierLine.DiscountAmount;
                    modifiersNetPrice += (modifierLine.NetPrice * modifierLine.Qty);
                    modifiersPrice += (modifierLine.Price * modifierLine.Qty);
                }

                // Ingredient modifiers marked for a price reduction on exclusion add their prices
                // once, without multiplying by quantity.
                foreach (var modifierLine in unknownHospItem.ModifierDTOs.Where(x => x.IsIngredient && x.PriceReductionOnExclusion).ToList())
                {
                    modifiersNetAmount += modifierLine.NetAmount;
                    modifiersTaxAmount += modifierLine.TaxAmount;
                    modifiersDiscountAmount += modifierLine.DiscountAmount;
                    modifiersNetPrice += modifierLine.NetPrice;
                    modifiersPrice += modifierLine.Price;
                }


                // For deals, the modifiers of every deal line item with a non-zero quantity are
                // summed the same way as the item's own modifiers.
                if (unknownHospItem.IsADeal)
                {
                    foreach (var dealLine in unknownHospItem.DealLineDTOs)
                    {
                        foreach (var dealLineItem in dealLine.DealLineItemDTOs.Where(x => x.Qty != decimal.Zero).ToList())
                        {
                            foreach (var modifierLine in dealLineItem.ModifierDTOs.Where(x => x.Qty != decimal.Zero).ToList())
                            {
                                modifiersNetAmount += modifierLine.NetAmount;
                                modifiersTaxAmount += modifierLine.TaxAmount;
                                modifiersDiscountAmount += modifierLine.DiscountAmount;
                                modifiersNetPrice += (modifierLine.NetPrice * modifierLine.Qty);
                                modifiersPrice += (modifierLine.Price * modifierLine.Qty);
                            }
                        }
                    }
                }

                // The summed modifier discount becomes a LineDiscount that is appended to the
                // caller's discounts list, so that list grows by one.
                if (modifiersDiscountAmount != decimal.Zero)
                {
                    var lineDiscount = new LineDiscount(null, decimal.Zero, modifiersDiscountAmount, decimal.Zero, "Modifiers discount", DiscountEntryType.Amount);
                    discounts.Add(lineDiscount);
                }
            }

            // A manual percentage takes priority over a manual amount. Any LineDiscount in
            // discounts, the modifiers one included, replaces it in the loop below.
            if (manualDiscountPercentige > 0)
            {
                saleLine.SetLineDiscountPercentage(manualDiscountPercentige);
            }
            else if (manualDiscountAmount > 0)
            {
                saleLine.SetLineDiscountAmount(manualDiscountAmount);
            }

            //set discounts
            saleLine.automaticDiscounts.Clear();
            // Same sorting as ImportExternalValues: the last line or total discount wins and
            // automatic discounts accumulate.
            foreach (Discount discount in discounts)
            {
                if (discount is LineDiscount)
                {
                    saleLine.lineDiscount = (LineDiscount)discount;
                }
                else if (discount is TotalDiscount)
                {
                    saleLine.totalDiscount = (TotalDiscount)discount;
                }
                else if (discount is AutomaticDiscount)
                {
                    saleLine.automaticDiscounts.Add((AutomaticDiscount)discount);
                }
            }

            //import values
            saleLine.containsExternalPrices = true;
            // With both flags set and dirty still true from the constructor, the first Calculate
            // keeps these prices, net and tax, and only recomputes gross and the discount totals.
            saleLine.containsExternalValues = true;

            // The stored figures plus the modifier sums; a net price of 8.00 with 2.00 of
            // modifiers gives a unit price of 10.00.
            decimal lineUnitPrice = netPrice + modifiersNetPrice;
            decimal lineUnitPriceWithTax = price + modifiersPrice;
            decimal lineNetAmount = netAmount + modifiersNetAmount;
            decimal lineTaxAmount = taxAmount + modifiersTaxAmount;

            saleLine.unitPrice.Value = lineUnitPrice;
            saleLine.unitPriceWithTax.Value = lineUnitPriceWithTax;

            saleLine.netAmount.Value = lineNetAmount;
            // Net with tax is rebuilt from net plus tax, so 24.00 + 5.04 gives 29.04.
            saleLine.netAmountWithTax.Value = lineNetAmount + lineTaxAmount;
            saleLine.taxAmount.Value = lineTaxAmount;

            return saleLine;
        }
    }
}
