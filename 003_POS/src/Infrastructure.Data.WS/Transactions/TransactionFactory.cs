/*
 * Converts point-of-sale transactions between the mobile domain model and the service contract
 * types, in both directions, and builds the smaller request objects sent alongside them. Inbound,
 * BuildTransaction turns a TransactionPOS into a RetailTransaction, and BuildHospTransaction fills
 * a HospTransaction through an intermediate TransactionDTO. Outbound, BuildTransaction walks a
 * RetailTransaction's lines, selected loyalty offers and tenders into a TransactionPOS.
 * Hospitality modifiers, deal lines and text modifiers travel as '|'-joined id strings: the
 * Get*DTOId helpers build them, and SplitModifierId and GetDealLineDTODealIdAndDealLineId take
 * them apart, with inbound modifier lines merged by those ids first. Lookups go through
 * repositories and services created fresh inside each method, and the only shared state is the
 * static send-override switch read by both ShouldSendToBO overloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Base;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Currencies.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.LoyaltyContacts.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons;
using MelriVik.Mobile.POS.Core.Domain.Payments;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using DordaVia.Contracts.Data.POS;
using DealLine = MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus.DealLine;
using DealLineItem = MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus.DealLineItem;
using SaleLine = MelriVik.Mobile.POS.Core.Domain.Transactions.SaleLine;
using TenderLine = MelriVik.Mobile.POS.Core.Domain.Transactions.TenderLine;

namespace Infrastructure.Data.WS.Transactions
{
    /// <summary>
    /// Holds no instance state, so one instance can serve any number of calls. Each method works
    /// only from its arguments, the repositories or services it creates itself and the static
    /// override switch.
    /// </summary>
    class TransactionFactory
    {
        #region Mobile Build Methods

        /// <summary>
        /// Switch only for debugging purposes.
        /// In production this should be FALSE
        /// </summary>
        private static bool OVERRIDE_SHOULD_SEND_CHECK_ALWAYS_SEND = false;

        /// <summary>
        /// Fills the caller's HospTransaction in place from the response, through the
        /// TransactionDTO assembled by GetTransactionDTO, and returns that same object rather than
        /// a new one. The merge step inside GetTransactionDTO also writes summed values into the
        /// response's own modifier lines along the way.
        /// </summary>
        public HospTransaction BuildHospTransaction(HospTransaction trans, TransactionPOS transResponse)
        {
            trans.BuildFromDTO(GetTransactionDTO(transResponse));
            return trans;
        }

        /// <summary>
        /// Rebuilds a RetailTransaction from a server response while keeping the terminal, price
        /// calculator and store currency of originalTransaction. When isHospitality is true, each
        /// item is wrapped as an UnknownHospItem built from the response alone; otherwise each item
        /// is looked up in the local item store by barcode or id. The result is a new
        /// RetailTransaction constructed on top of originalTransaction, not the passed object
        /// changed in place.
        /// </summary>
        public RetailTransaction BuildTransaction(RetailTransaction originalTransaction, TransactionPOS transResponse, bool isHospitality)
        {
            // Each call builds its own services over new repositories, so the factory keeps no
            // lookup state between conversions.
            IItemService itemService = new ItemService(new ItemRepository());
            ITenderTypeService tenderTypeService = new TenderTypeService(new TenderTypeRepository());
            ICurrencyService currencyService = new CurrencyService(new CurrencyRepository());

            // Sale lines and income/expense lines are gathered separately because the
            // RetailTransaction constructor takes them as two distinct lists.
            var saleLines = new List<SaleLine>();
            var incomeExpLines = new List<IncomeExpenseLine>();

            foreach (TransactionPOSLine transactionLine in transResponse.TransactionLines)
            {
                // A line with a null or empty ItemId is dropped entirely, whatever its LineType,
                // so it reaches neither list and leaves a gap in the rebuilt line numbering.
                if (!string.IsNullOrEmpty(transactionLine.ItemId))
                {
                    if (transactionLine.LineType == LineType.IncomeExpense)
                    {
                        //Income/Expense
                        bool voided = transactionLine.EntryStatus == EntryStatus.Voided;

                        // The account number travels in ItemId and the tender reference in
                        // EFTTransactionNo, the same two fields the outbound BuildTransaction
                        // fills from AccountNumber and TenderLineReference. The amount is placed
                        // in the store currency of originalTransaction; no currency is read from
                        // the line itself.
                        IncomeExpenseLine exp = IncomeExpenseLine.FromRepository(transactionLine.LineNumber, transactionLine.ItemId,
                        transactionLine.NetAmount,
                        transactionLine.EFTTransactionNo,
                        originalTransaction.Terminal.Store.Currency, voided);

                        incomeExpLines.Add(exp);
                    }
                    else
                    {
                        MelriVik.Mobile.POS.Core.Domain.Items.Item item;
                        SaleLine saleLine = null;

                        // Voided is the only status checked; every other EntryStatus produces a
                        // live line.
                        bool voided = transactionLine.EntryStatus == EntryStatus.Voided;

                        #region Hospitality

                        // These defaults are what a retail line passes to SaleLine.FromRepository:
                        // no free texts, zero covers and empty hospitality strings. Only the
                        // hospitality branch below overwrites them.
                        List<MelriVik.Mobile.POS.Core.Domain.Hospitality.HospStandardText> freeTexts = new List<MelriVik.Mobile.POS.Core.Domain.Hospitality.HospStandardText>();
                        int covers = 0;
                        string hospitalityExternalIdRO = string.Empty;
                        string hospitalityKitchenRoutingRO = string.Empty;
                        string hospitalityLineKitchenStatusRO = string.Empty;
                        string hospitalityLineKitchenStatusCodeRO = string.Empty;
                        string hospitalityItemDescriptionRO = string.Empty;
                        string hospitalityMenutypeId = string.Empty;
                        string hospitalityMenutypeCodeOnPos = string.Empty;

                        if (isHospitality)
                        {
                            // Hospitality items are not looked up locally. An UnknownHospItem is
                            // built from ItemId and carries the line's deal flag, modifiers, deal
                            // lines and text modifiers as DTOs.
                            item = new UnknownHospItem(transactionLine.ItemId);
                            ((UnknownHospItem)item).IsADeal = transactionLine.IsADeal;
                            // Modifiers pass through MergeModifierLines first, so voided ones are
                            // dropped and lines sharing an id arrive as one DTO with summed
                            // quantity and amounts. The merge writes those sums into the
                            // response's own first line of each group.
                            MergeModifierLines(transactionLine.ModifierLines).ForEach(x => ((UnknownHospItem)item).ModifierDTOs.Add(GetModifierDTO(x)));
                            transactionLine.DealLines.ForEach(x => ((UnknownHospItem)item).DealLineDTOs.Add(GetDealLineDTO(x)));
                            // Only non-free texts become TextModifierDTOs here. Free texts are
                            // turned into HospStandardText entries by the loop below, so each text
                            // lands in exactly one of the two collections.
                            transactionLine.TextModifierLines.Where(x => !x.IsFreeText).ToList().ForEach(x => ((UnknownHospItem)item).TextModifierDTOs.Add(GetTextModifierDTO(x)));

                            foreach (TextModifierLine line in transactionLine.TextModifierLines)
                            {
                                if (line.IsFreeText) //every text that is not free text is localy saved
                                {
                                    MelriVik.Mobile.POS.Core.Domain.Hospitality.HospStandardText text = new MelriVik.Mobile.POS.Core.Domain.Hospitality.HospStandardText();
                                    text.Description = line.Description;
                                    // Selected is derived from the quantity: 1 gives true and 0
                                    // gives false. This is the inverse of GetFreeTextDTO, which
                                    // writes 1 or 0 back from Selected on the outbound path.
                                    text.Selected = line.Quantity > 0;
                                    text.ExternalIdRO = line.ExternalIdRO;
                                    text.ExternalLineNumberRO = line.ExternalLineNumberRO;
                                    text.KitchenStatusRO = line.KitchenStatusRO;
                                    text.KitchenStatusCodeRO = line.KitchenStatusCodeRO;

                                    freeTexts.Add(text);
                                }
                            }

                            // CoverId arrives as text, so "2" gives 2 covers, while null, empty or
                            // non-numeric text such as "A" gives 0. The outbound path writes
                            // SeatId into this same field with ToString.
                            if (!Int32.TryParse(transactionLine.CoverId, out covers))
                            {
                                covers = 0;
                            }

                            // The remaining hospitality fields are copied unchanged and handed to
                            // SaleLine.FromRepository in the same order as the string locals
                            // declared above.
                            hospitalityExternalIdRO = transactionLine.ExternalIdRO;
                            hospitalityKitchenRoutingRO = transactionLine.KitchenRoutingRO;
                            hospitalityLineKitchenStatusRO = transactionLine.LineKitchenStatusRO;
                            hospitalityLineKitchenStatusCodeRO = transactionLine.LineKitchenStatusCodeRO;
                            hospitalityItemDescriptionRO = transactionLine.ItemDescriptionRO;
                            hospitalityMenutypeId = transactionLine.MenuTypeId;
                            hospitalityMenutypeCodeOnPos = transactionLine.MenuTypeCode;
                        }

                        #endregion
                        else
                        {
                            //retail item
                            if (transactionLine.BarcodeId != "")
                            {
                            // Only an exactly empty BarcodeId sends the lookup by item id; any
                            // other value, null included, goes to the barcode lookup. Both calls
                            // pass the line's unit of measure.
                            item = itemService.GetRetailItemByBarcode(transactionLine.BarcodeId, transactionLine.Uom);
                        }
                        else
                        {
                            item = itemService.GetRetailItemById(transactionLine.ItemId, transactionLine.Uom);
                        }

                            // The casts assume the item service returns a RetailItem. A variant is
                            // taken from the line only when the item has none selected yet; if no
                            // variant matches VariantId, Find yields null and SelectedVariant
                            // stays null.
                            if(((RetailItem)item).SelectedVariant == null)
                            {
                            ((RetailItem)item).SelectedVariant = ((RetailItem)item).Variants.Find(s => s.Id == transactionLine.VariantId);
                            }
                        }

                        // Each server discount is converted by the BuildEntity overload for
                        // TransactionPOSLineDisc, which picks the domain discount class from
                        // DiscountType.
                        var discounts = new List<MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts.Discount>();
                        foreach (TransactionPOSLineDisc transactionPosLineDisc in transactionLine.TransactionLineDiscounts)
                        {
                            discounts.Add(BuildEntity(transactionPosLineDisc));
                        }

                        //if sales line
                        saleLine = SaleLine.FromRepository(
                            transactionLine.LineNumber,
                            item,
                            transactionLine.Quantity,
                            originalTransaction.Terminal.Store.Currency,
                            originalTransaction.PriceCalculator,
                            transactionLine.IsReturnLine,
                            voided,
                            // servers manual price which is net unit price with tax
                            transactionLine.ManualPrice,
                            discounts,
                            transactionLine.ManualDiscountPercent,
                            transactionLine.ManualDiscountAmount,
                            transactionLine.NetPrice,
                            transactionLine.Price,
                            transactionLine.NetAmount,
                            transactionLine.TAXAmount,
                            freeTexts,
                            covers,
                            hospitalityExternalIdRO,
                            hospitalityKitchenRoutingRO,
                            hospitalityLineKitchenStatusRO,
                            hospitalityLineKitchenStatusCodeRO,
                            hospitalityItemDescriptionRO,
                            hospitalityMenutypeId,
                            hospitalityMenutypeCodeOnPos);

                        //set the original line number if we are returning sales
                        saleLine.OriginalTransactionLineNo = transactionLine.OrigTransLineNo;

                        // Sale lines keep the order of the response, which is the order the new
                        // RetailTransaction receives them in.
                        saleLines.Add(saleLine);
                    }
                }
            }

            // Each tender line is converted by the BuildEntity overload that resolves tender type
            // and currency through the services created at the top of this method.
            var tenderLines = new List<TenderLine>();
            foreach (DordaVia.Contracts.Data.POS.TenderLine tenderLineDTO in transResponse.TenderLines)
            {
                tenderLines.Add(BuildEntity(tenderLineDTO, tenderTypeService, currencyService));
            }

            // An amount discount takes precedence over a percentage: with ManualTotalDiscAmount 5
            // and ManualTotalDiscPercent 10 the result is an Amount discount of 5. When neither is
            // positive a zero Amount discount is still built, so the transaction never receives a
            // null TotalDiscount.
            TotalDiscount totalDiscount = null;
            if (transResponse.ManualTotalDiscAmount > 0)
            {
                totalDiscount = new TotalDiscount(originalTransaction.Terminal.Store.Currency, 0.0M, transResponse.ManualTotalDiscAmount, 0, String.Empty, DiscountEntryType.Amount);
            }
            else if (transResponse.ManualTotalDiscPercent > 0)
            {
                totalDiscount = new TotalDiscount(originalTransaction.Terminal.Store.Currency, 0.0M, 0.0M, transResponse.ManualTotalDiscPercent, String.Empty, DiscountEntryType.Percent);
            }
            else
            {
                totalDiscount = new TotalDiscount(originalTransaction.Terminal.Store.Currency, 0.0M, 0.0M, 0, "", DiscountEntryType.Amount);
            }

            // The receipt number already on originalTransaction is kept; the server's
            // ReceiptNumber is used only when the local one is null or empty.
            string receiptNumber = string.Empty;
            if (!string.IsNullOrEmpty(originalTransaction.ReceiptNumber))
            {
                receiptNumber = originalTransaction.ReceiptNumber;
            }
            else
            {
                receiptNumber = transResponse.ReceiptNumber;
            }

            // The totals are derived from the response's RO amounts. With GrossAmountRO 90,
            // LineDiscountRO 10 and NetAmountRO 75, the transaction gets Amount 90, PreDiscAmount
            // 100 and TaxAmount 15. The refund reference fields are then copied straight from the
            // response in the object initializer.
            var transaction = new RetailTransaction(originalTransaction, // the original transaction the sales or building on 
                                                   transResponse.Id, // transaction number                                                              
                                                   transResponse.TransactionNumber, //number should not be confused with the actual id (guid)
                                                   receiptNumber, // receipt number
                                                   transResponse.TransactionDate, // end date
                                                   totalDiscount, // total discount amount in store currency (exkl. VAT?)
                                                   transResponse.CardNumber, // member card number 
                                                   transResponse.CustomerId, // customer id 
                                                   saleLines, // list of sale lines 
                                                   incomeExpLines, // list of payment lines 
                                                   tenderLines, //  list of tender lines 
                                                   false, // VatIncluded (not used by BO or Mobile at this time) 
                                                   transResponse.GrossAmountRO, // Amount, total amount in store currency inkl. vat //changed for hospitality support
                                                   transResponse.GrossAmountRO + transResponse.LineDiscountRO, //PreDiscAmount                                                  
                                                   transResponse.GrossAmountRO - transResponse.NetAmountRO, //TaxAmount                                                  
                                                   transResponse.IncomeExpAmount,
                                                   transResponse.LineDiscountRO)
                                                   { RefundedFromStoreNo = transResponse.RefundedFromStoreNo,
                                                     RefundedFromTerminalNo = transResponse.RefundedFromTerminalNo,
                                                     RefundedFromTransNo = transResponse.RefundedFromTransNo,
                                                     RefundedReceiptNo = transResponse.RefundedReceiptNo};

            return transaction;
        }

        #endregion

        /// <summary>
        /// Flattens a RetailTransaction, or a HospTransaction, into the TransactionPOS contract:
        /// header and discount fields first, then one TransactionPOSLine per transaction line,
        /// coupon lines for selected loyalty offers, tender lines and finally the hospitality
        /// extras. menuTypesToPrint and shouldUnlockTransaction are read only for a
        /// HospTransaction. buildForPostingOfflinePrecalculated additionally writes explicit
        /// per-line discount entries and fills DiscountAmount and DiscountPercent from each line's
        /// computed discount.
        /// </summary>
        public TransactionPOS BuildTransaction(RetailTransaction retailTransaction, List<string> menuTypesToPrint = null, bool shouldUnlockTransaction = false, bool buildForPostingOfflinePrecalculated = false)
        {
            var transactionToSend = new TransactionPOS();

            // Id and receipt number are copied as they stand; for a HospTransaction the receipt
            // number is written again near the end of this method.
            transactionToSend.Id = retailTransaction.Id;
            transactionToSend.ReceiptNumber = retailTransaction.ReceiptNumber;
            transactionToSend.EntryStatus = retailTransaction.Voided ? EntryStatus.Voided : EntryStatus.Valid;

            //Data for Memberloyyalty
            transactionToSend.CustomerId = "";
            // Customer fields start as empty strings so they are set even when no customer is
            // attached. When a customer exists, CustDiscGroup is filled from the customer's
            // TaxGroup.
            transactionToSend.CustDiscGroup = "";
            if (retailTransaction.Customer != null)
            {
                transactionToSend.CustomerId = retailTransaction.Customer.Id;
                transactionToSend.CustDiscGroup = retailTransaction.Customer.TaxGroup;
            }

            // Header amounts are always stated in the store currency, so the factor is fixed at 1.
            // Only tender lines carry other currencies and factors.
            transactionToSend.CurrencyCode = retailTransaction.Terminal.Store.Currency.Id;

            transactionToSend.CurrencyFactor = 1;


            //Data for discounts
            transactionToSend.BusinessTAXCode = retailTransaction.Terminal.Store.TaxGroupId;

            // Same precedence as the inbound mapping: a positive amount with tax is sent and the
            // percentage zeroed; otherwise a positive percentage is sent and the amount zeroed.
            // With neither, both fields keep whatever the new TransactionPOS already holds.
            if (retailTransaction.TotalDiscount.AmountWithTax.Value > 0)
            {
                transactionToSend.ManualTotalDiscAmount = retailTransaction.TotalDiscount.AmountWithTax.Value;
                transactionToSend.ManualTotalDiscPercent = 0.0M;
            }
            else if (retailTransaction.TotalDiscount.Percentage > 0)
            {
                transactionToSend.ManualTotalDiscAmount = 0.0M;
                transactionToSend.ManualTotalDiscPercent = retailTransaction.TotalDiscount.Percentage;
            }

            // data for customer loyyality 
            transactionToSend.CardNumber = "";
            transactionToSend.MemberPriceGroupCode = "";
            // An UnknownLoyaltyContact sends its Id as the card number, and any other contact
            // sends its CardId. With no contact, CardNumber stays empty.
            if (retailTransaction.LoyaltyContact != null)
            {
                if (retailTransaction.LoyaltyContact is UnknownLoyaltyContact)
                {
                    transactionToSend.CardNumber = retailTransaction.LoyaltyContact.Id;
                }
                else
                {
                    transactionToSend.CardNumber = retailTransaction.LoyaltyContact.CardId;
                }
            }

            transactionToSend.PriceGroupCode = "";


            //Additional data
            transactionToSend.StaffId = retailTransaction.Terminal.User.Id;
            transactionToSend.StoreId = retailTransaction.Terminal.Store.Id;
            transactionToSend.TerminalId = retailTransaction.Terminal.Id;
            // TransactionDate is written only when an end time exists; a transaction without one
            // leaves the field as the new object holds it.
            if (retailTransaction.EndDateTime.HasValue)
            {
                transactionToSend.TransactionDate = retailTransaction.EndDateTime.Value;
            }

            //Sale Lines
            transactionToSend.TransactionLines = new List<TransactionPOSLine>();
            for (int i = 0; i < retailTransaction.NumberOfTransactionLines; i++)
            {
                TransactionPOSLine tLine = new TransactionPOSLine();

                var transactionLine = retailTransaction.GetTransactionLine(i + 1);

                if (transactionLine is SaleLine)
                {
                    var saleLine = transactionLine as SaleLine;

                    tLine.OrigTransLineNo = saleLine.OriginalTransactionLineNo;

                    tLine.LineType = LineType.Item;

                    tLine.LineNumber = saleLine.LineNumber;

                    tLine.EntryStatus = saleLine.Voided ? EntryStatus.Voided : EntryStatus.Valid;

                    tLine.ItemId = saleLine.Item.Id;

                    tLine.CurrencyCode = retailTransaction.Terminal.Store.Currency.Id;

                    tLine.CurrencyFactor = 1;

                    // Prices and amounts come from the sale line's computed values: NetPrice from
                    // UnitPrice and Price from UnitPriceWithTax, alongside the line's net and tax
                    // amounts.
                    tLine.NetPrice = saleLine.UnitPrice.Value;
                    tLine.Price = saleLine.UnitPriceWithTax.Value;
                    tLine.NetAmount = saleLine.NetAmount.Value;
                    tLine.TAXAmount = saleLine.TaxAmount.Value;

                    // A null unit of measure is sent as an empty string.
                    if (saleLine.Item.UnitOfMeasure == null)
                    {
                        tLine.Uom = "";
                    }
                    else
                    {
                        tLine.Uom = saleLine.Item.UnitOfMeasure.Id;
                    }
                    tLine.Quantity = saleLine.Quantity;
                    tLine.IsReturnLine = saleLine.IsReturnLine;
                    // The discount fields start at zero. DiscountAmount and DiscountPercent are
                    // overwritten below only in precalculated mode, while TAXBusinessCode and
                    // CardOrCustNo are always sent empty.
                    tLine.DiscountAmount = 0.0M;
                    tLine.DiscountPercent = 0.0M;
                    tLine.TAXBusinessCode = "";

                    // ManualPrice is set only for an overridden price, using the unit price with
                    // tax; otherwise it is left as the new line holds it.
                    if (saleLine.PriceOverridden)
                    {
                        tLine.ManualPrice = saleLine.UnitPriceWithTax.Value;
                    }

                    tLine.CardOrCustNo = "";

                    //Precalculated object
                    //Changed to pass total and line step
                    if (buildForPostingOfflinePrecalculated)
                    {
                        // Discount entries are written only when the line has a line discount by
                        // amount or percentage, so a line carrying only a share of the total
                        // discount gets no entry here. When a total discount share is present it
                        // becomes entry "1" and any remainder of the line discount becomes entry
                        // "2"; otherwise the whole line discount is entry "1".
                        if (saleLine.LineDiscount.AmountWithTax.Value != 0.0M || saleLine.LineDiscount.Percentage != 0.0M)
                        {
                            if (saleLine.TotalDiscount.AmountWithTax.Value != 0.0M || saleLine.TotalDiscount.Percentage != 0.0M)
                            {
                                // For an Amount entry the percentage is derived from the gross
                                // with tax and rounded to 16 places, so a total share of 10 on a
                                // gross of 100 gives 10. GrossAmountWithTax must be nonzero in
                                // that case, since decimal division by zero throws.
                                tLine.TransactionLineDiscounts.Add(new TransactionPOSLineDisc
                                {
                                    LineNumber = tLine.LineNumber,
                                    No = "1",
                                    DiscountType = DiscountType.TotalDiscount,
                                    PeriodicDiscType = PeriodicDiscType.None,
                                    DiscountPercent = saleLine.TotalDiscount.EntryType == DiscountEntryType.Percent ? saleLine.TotalDiscount.Percentage : Math.Round(saleLine.TotalDiscount.AmountWithTax.Value / saleLine.GrossAmountWithTax.Value * 100.0M, 16),
                                    DiscountAmount = saleLine.TotalDiscount.AmountWithTax.Value
                                });

                                // The code treats the line discount as including the total
                                // discount share. A line discount of 15 with a total share of 10
                                // leaves 5, which is sent as a second LineDiscount entry of 5 and,
                                // on a gross of 100, a percentage of 5. A residual of zero or less
                                // adds no second entry.
                                decimal residualDiscount = saleLine.LineDiscount.AmountWithTax.Value - saleLine.TotalDiscount.AmountWithTax.Value;
                                if (residualDiscount > 0.0M)
                                {
                                    tLine.TransactionLineDiscounts.Add(new TransactionPOSLineDisc
                                    {
                                        LineNumber = tLine.LineNumber,
                                        No = "2",
                                        DiscountType = DiscountType.LineDiscount,
                                        PeriodicDiscType = PeriodicDiscType.None,
                                        DiscountPercent = saleLine.LineDiscount.EntryType == DiscountEntryType.Percent ? saleLine.LineDiscount.Percentage : Math.Round(residualDiscount / saleLine.GrossAmountWithTax.Value * 100.0M, 16),
                                        DiscountAmount = residualDiscount
                                    });
                                }
                            }
                            else
                            {
                                // Without a total discount share the whole DiscountAmountWithTax
                                // is sent; for an Amount entry, 20 off a gross of 80 gives a
                                // percentage of 25.
                                tLine.TransactionLineDiscounts.Add(new TransactionPOSLineDisc
                                {
                                    LineNumber = tLine.LineNumber,
                                    No = "1",
                                    DiscountType = DiscountType.LineDiscount,
                                    PeriodicDiscType = PeriodicDiscType.None,
                                    DiscountPercent = saleLine.LineDiscount.EntryType == DiscountEntryType.Percent ? saleLine.LineDiscount.Percentage : Math.Round(saleLine.DiscountAmountWithTax.Value / saleLine.GrossAmountWithTax.Value * 100.0M, 16),
                                    DiscountAmount = saleLine.DiscountAmountWithTax.Value
                                });
                            }
                        }
                    }

                    //Data for customerdiscounts
                    if (saleLine.LineDiscount.AmountWithTax.Value > 0.0M)
                    {
                        // An amount line discount takes precedence over a percentage, as in the
                        // header. The manual fields are always written, while DiscountAmount and
                        // DiscountPercent are filled only in precalculated mode, the percentage
                        // only for a percentage discount. Example: 10 percent giving 4 off sends
                        // DiscountAmount 4, DiscountPercent 10, ManualDiscountAmount 0 and
                        // ManualDiscountPercent 10.
                        if (buildForPostingOfflinePrecalculated)
                        {
                            tLine.DiscountAmount = saleLine.DiscountAmountWithTax.Value;
                            tLine.DiscountPercent = 0.0M;
                        }
                        tLine.ManualDiscountAmount = saleLine.LineDiscount.AmountWithTax.Value;
                        tLine.ManualDiscountPercent = 0.0M;
                    }
                    else if (saleLine.LineDiscount.Percentage > 0)
                    {
                        if (buildForPostingOfflinePrecalculated)
                        {
                            tLine.DiscountAmount = saleLine.DiscountAmountWithTax.Value;
                            tLine.DiscountPercent = saleLine.LineDiscount.Percentage;
                        }
                        tLine.ManualDiscountAmount = 0.0M;
                        tLine.ManualDiscountPercent = saleLine.LineDiscount.Percentage;
                    }

                    // Barcode, variant and tax product code exist only on retail items; every
                    // other item kind sends all three as empty strings. A retail item with a null
                    // barcode or no selected variant also sends an empty string for that field.
                    if (saleLine.Item is RetailItem)
                    {
                        var item = saleLine.Item as RetailItem;

                        if (item.Barcode != null)
                        {
                            tLine.BarcodeId = item.Barcode.Id;
                        }
                        else
                        {
                            tLine.BarcodeId = "";
                        }
                        if (item.SelectedVariant != null)
                        {
                            tLine.VariantId = item.SelectedVariant.Id;
                        }
                        else
                        {
                            tLine.VariantId = "";
                        }

                        tLine.TAXProductCode = item.TaxGroupId;
                    }
                    else
                    {
                        tLine.BarcodeId = "";
                        tLine.VariantId = "";
                        tLine.TAXProductCode = "";
                    }

                    // SeatId goes out as text in CoverId, which the inbound BuildTransaction
                    // parses back into covers.
                    tLine.CoverId = saleLine.SeatId.ToString();
                    tLine.ExternalLineNoRO = saleLine.ExternalIdRO;
                    tLine.KitchenRoutingRO = saleLine.KitchenRoutingRO;
                    tLine.LineKitchenStatusRO = saleLine.LineKitchenStatusRO;
                    tLine.LineKitchenStatusCodeRO = saleLine.LineKitchenStatusCodeRO;

                    // Each line carries the logged-in terminal user as its staff.
                    tLine.StaffId = retailTransaction.Terminal.User.Id;

                    // Menu type fields are written only for a hospitality item that has a menu
                    // type; otherwise they stay unassigned.
                    if (saleLine.Item is HospItem)
                    {
                        var item = saleLine.Item as HospItem;

                        if (item.MenuType != null)
                        {
                            tLine.MenuTypeId = item.MenuType.Id;
                            tLine.MenuTypeCode = item.MenuType.CodeOnPos;
                        }
                    }


                    // Every branch below assigns all three lists, so DealLines, ModifierLines and
                    // TextModifierLines are non-null afterwards, which the free-text AddRange
                    // further down relies on. A Deal sends only its deal lines. A non-deal
                    // UnknownHospItem sends its unknown deal lines, modifiers and text modifiers.
                    // Any other hospitality item sends modifiers and text modifiers, and a retail
                    // item sends three empty lists.
                    if (saleLine.Item is HospItem)
                    {
                        if (saleLine.Item is UnknownHospItem)
                        {
                            // For an UnknownHospItem the deal flag comes from the stored IsADeal
                            // value rather than from the item's class, and a deal sends three
                            // empty lists.
                            tLine.IsADeal = (saleLine.Item as UnknownHospItem).IsADeal;
                            if (tLine.IsADeal)
                            {
                                tLine.DealLines = new List<DordaVia.Contracts.Data.POS.DealLine>();
                                tLine.ModifierLines = new List<ModifierLine>();
                                tLine.TextModifierLines = new List<TextModifierLine>();
                            }
                            else
                            {
                                tLine.DealLines = GetDealLineDTOs(saleLine.Item as UnknownHospItem);
                                tLine.ModifierLines = GetModifierDTOs(saleLine.Item as UnknownHospItem);
                                tLine.TextModifierLines = GetTextModifierDTOs(saleLine.Item as UnknownHospItem);
                            }
                        }
                        else if (saleLine.Item is Deal)
                        {
                            tLine.IsADeal = true;
                            tLine.DealLines = GetDealLineDTOs(saleLine.Item as Deal);
                            tLine.ModifierLines = new List<ModifierLine>();
                            tLine.TextModifierLines = new List<TextModifierLine>();
                        }
                        else
                        {
                            tLine.IsADeal = false;
                            tLine.DealLines = new List<DordaVia.Contracts.Data.POS.DealLine>();
                            tLine.ModifierLines = GetModifierDTOs(saleLine.Item as HospItem);
                            tLine.TextModifierLines = GetTextModifierDTOs(saleLine.Item as HospItem);
                        }
                    }
                    else
                    {
                        tLine.IsADeal = false;
                        tLine.DealLines = new List<DordaVia.Contracts.Data.POS.DealLine>();
                        tLine.ModifierLines = new List<ModifierLine>();
                        tLine.TextModifierLines = new List<TextModifierLine>();
                    }

                    tLine.ItemId = saleLine.Item.Id;

                    // Free texts are appended after the text modifiers with IsFreeText set, which
                    // is how the inbound paths tell the two kinds apart again.
                    if (saleLine.FreeTexts.Count() > 0)
                    {
                        tLine.TextModifierLines.AddRange(GetFreeTextDTOs(saleLine.FreeTexts.ToList()));
                    }

                }
                else if (transactionLine is IncomeExpenseLine) //Income/Expense
                {
                    // Income/expense lines send only type, number, account, store currency,
                    // amount, tender reference and status; the price, quantity and hospitality
                    // fields stay unassigned.
                    var incomeExpenseLine = transactionLine as IncomeExpenseLine;

                    tLine.LineType = LineType.IncomeExpense;

                    tLine.LineNumber = incomeExpenseLine.LineNumber;
                    tLine.ItemId = incomeExpenseLine.AccountNumber;
                    tLine.CurrencyCode = retailTransaction.Terminal.Store.Currency.Id;
                    tLine.NetAmount = incomeExpenseLine.Amount.Value;
                    tLine.EFTTransactionNo = incomeExpenseLine.TenderLineReference;

                    if (incomeExpenseLine.Voided)
                    {
                        tLine.EntryStatus = EntryStatus.Voided;
                    }
                    else
                    {
                        tLine.EntryStatus = EntryStatus.Valid;
                    }

                }

                //Add TranslationLine to Transaction
                transactionToSend.TransactionLines.Add(tLine);
            }



            //Pos Transaction doesn't have a graphical sales workflow and doesn't allow itemselection so this objects must
            //be viceversa filled to be able to edit/calculate and send it BO
            if (retailTransaction.LoyaltyContact != null && retailTransaction.LoyaltyContact.PublishedOffers != null && retailTransaction.LoyaltyContact.PublishedOffers.Count > 0)
            {
                // Coupon lines are numbered after every line already added: with three transaction
                // lines, two selected offers get line numbers 4 and 5.
                int index = 0;

                //Start with last line + 1
                index = transactionToSend.TransactionLines.Count() + 1;

                //Get all loyalty offers               
                var loyaltyOffers = retailTransaction.LoyaltyContact.PublishedOffers.Where(x => x.Selected).ToList();

                if (loyaltyOffers.Count > 0)
                {
                    foreach (MelriVik.Mobile.POS.Core.Domain.OffersAndCoupons.PublishedOffer loyaltyOffer in loyaltyOffers)
                    {
                        //Create a new line object
                        TransactionPOSLine tLine = new TransactionPOSLine();

                        //Barcode/Coupon line
                        tLine.LineType = LineType.Coupon;
                        // A coupon line carries only its type, the offer id as CouponId and a line
                        // number. Offers that are not Selected are not sent.
                        tLine.CouponId = loyaltyOffer.OfferId;

                        //Add index for LineNumber
                        tLine.LineNumber = index;

                        //Add Transline object to Transactionobject
                        transactionToSend.TransactionLines.Add(tLine);

                        //Increase line number
                        index += 1;
                    }
                }
            }

            //Tenderlines
            transactionToSend.TenderLines = new List<DordaVia.Contracts.Data.POS.TenderLine>();
            // Tenders are sent in the transaction's order. Each is keyed by its line number as
            // text, which the inbound tender BuildEntity parses back into an int.
            foreach (var tenderLine in retailTransaction.TenderLines)
            {
                DordaVia.Contracts.Data.POS.TenderLine tLine = new DordaVia.Contracts.Data.POS.TenderLine();

                tLine.Id = tenderLine.LineNumber.ToString();
                // Store, terminal and staff come from the payment itself rather than from the
                // transaction header.
                tLine.StoreId = tenderLine.Payment.StoreId;
                tLine.TerminalId = tenderLine.Payment.TerminalId;
                tLine.StaffId = tenderLine.Payment.StaffId;

                // Cash and point-card tenders are sent as an approved Sale, stamped with the
                // payment's own time.
                if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Cash)
                {
                    tLine.TenderTypeId = tenderLine.Payment.TenderType.Id;
                    tLine.EFTAuthStatus = EFTAuthorizationStatus.Approved;
                    tLine.EFTTransType = EFTTransactionType.Sale;
                    tLine.EFTDateTime = tenderLine.Payment.DateTime;
                }
                else if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Pointcard)
                {
                    tLine.TenderTypeId = tenderLine.Payment.TenderType.Id;
                    tLine.EFTAuthStatus = EFTAuthorizationStatus.Approved;
                    tLine.EFTTransType = EFTTransactionType.Sale;
                    tLine.EFTDateTime = tenderLine.Payment.DateTime;
                }
                else if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Card)
                {
                    tLine.TenderTypeId = tenderLine.Payment.TenderType.Id;

                    // A Card-function tender is expected to hold a CardPayment; the EFT fields,
                    // the three enum mappings and the receipt info are all read from it.
                    CardPayment cardPayment = tenderLine.Payment as CardPayment;

                    tLine.EFTAuthCode = cardPayment.AuthenticationCode;
                    tLine.EFTCardNumber = cardPayment.CardNumber;
                    tLine.EFTCardName = cardPayment.CardType;
                    tLine.EFTMessage = cardPayment.EFTMessage;
                    tLine.EFTTransactionId = cardPayment.EFTTransactionId;
                    tLine.EFTDateTime = cardPayment.DateTime;

                    // Authorization statuses are mapped name for name, and any status not listed,
                    // Unknown included, is sent as Unknown.
                    switch (cardPayment.AuthorizationStatus)
                    {
                        case AuthorizationStatus.Approved:
                            tLine.EFTAuthStatus = DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Approved;
                            break;
                        case AuthorizationStatus.Declined:
                            tLine.EFTAuthStatus = DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Declined;
                            break;
                        case AuthorizationStatus.Pending:
                            tLine.EFTAuthStatus = DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Pending;
                            break;
                        case AuthorizationStatus.NotSent:
                            tLine.EFTAuthStatus = DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.NotSent;
                            break;
                        case AuthorizationStatus.Error:
                            tLine.EFTAuthStatus = DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Error;
                            break;
                        default:
                            tLine.EFTAuthStatus = EFTAuthorizationStatus.Unknown;
                            break;
                    }

                    // Any transaction type not listed is sent as Sale.
                    switch (cardPayment.TransactionType)
                    {
                        case PaymentTransactionType.Sale:
                            tLine.EFTTransType = EFTTransactionType.Sale;
                            break;
                        case PaymentTransactionType.Refund:
                            tLine.EFTTransType = EFTTransactionType.Refund;
                            break;
                        case PaymentTransactionType.Void:
                            tLine.EFTTransType = EFTTransactionType.Void;
                            break;
                        default:
                            tLine.EFTTransType = EFTTransactionType.Sale;
                            break;
                    }

                    // Verification methods map name for name, and any unlisted value is sent as
                    // Unkown.
                    switch (cardPayment.EFTVerificationMethod)
                    {
                        case CardPayment.VerificationMethod.Unset:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.Unset;
                            break;
                        case CardPayment.VerificationMethod.Chip:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.Chip;
                            break;
                        case CardPayment.VerificationMethod.Contactless:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.Contactless;
                            break;
                        case CardPayment.VerificationMethod.Manual:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.Manual;
                            break;
                        case CardPayment.VerificationMethod.MagStripe:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.MagStripe;
                            break;
                        case CardPayment.VerificationMethod.Online:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.Online;
                            break;
                        case CardPayment.VerificationMethod.Unkown:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.Unkown;
                            break;
                        default:
                            tLine.EFTVerificationMethod = EFTVerificationMethod.Unkown;
                            break;
                    }

                    // Values under keys starting with EncryptedInformation, and under UnmaskedPAN,
                    // are blanked in the payment's own ReceiptInfo, so the blanking persists on
                    // the domain object after this call. Keys are collected first and written in a
                    // second pass so the dictionary is not modified while its Keys are being
                    // enumerated.
                    var removeKeys = new List<string>();
                    foreach (var key in cardPayment.ReceiptInfo.Keys)
                    {
                        if (key.StartsWith("EncryptedInformation")) removeKeys.Add(key);
                        else if (key == "UnmaskedPAN") removeKeys.Add(key);
                    }
                    foreach (var key in removeKeys)
                    {
                        if (cardPayment.ReceiptInfo.ContainsKey(key)) cardPayment.ReceiptInfo[key] = string.Empty;
                    }

                    // The large-value flag is never reset inside the loop, so the first matching
                    // entry marks itself and every later entry. For example, values of 20, 150 and
                    // 20 characters are sent with IsLargeValue false, true and true.
                    var largeValuesIncluded = false;
                    foreach (var key in cardPayment.ReceiptInfo.Keys)
                    {
                        // Two fixed provider strings count as large whatever their length, and so
                        // does any value of 100 characters or more.
                        if (cardPayment.ReceiptInfo[key] == "Handpoint" || cardPayment.ReceiptInfo[key] == "VerifonePoint")
                        {
                            largeValuesIncluded = true;
                        }

                        if (cardPayment.ReceiptInfo[key].Length >= 100)
                        {
                            largeValuesIncluded = true;
                        }

                        var receiptInfo = new DordaVia.Contracts.Data.POS.ReceiptInfo(key, cardPayment.ReceiptInfo[key]);
                        receiptInfo.IsLargeValue = largeValuesIncluded;
                        tLine.ReceiptInfo.Add(receiptInfo);
                    }
                }

                // A currency or point payment sends its own currency and exchange factor,
                // formatted with the invariant culture so 1.25 goes out as "1.25" on any device
                // locale. Every other payment sends the store currency with a factor of "1".
                if (tenderLine.Payment is CurrencyPayment)
                {
                    CurrencyPayment currencyPayment = tenderLine.Payment as CurrencyPayment;

                    tLine.CurrencyCode = currencyPayment.Currency.Id;
                    tLine.CurrencyFactor = currencyPayment.CurrencyExchRate.CurrencyFactor.ToString(CultureInfo.InvariantCulture);
                }
                else if (tenderLine.Payment is PointPayment)
                {
                    PointPayment pointPayment = tenderLine.Payment as PointPayment;

                    tLine.CurrencyCode = pointPayment.Currency.Id;
                    tLine.CurrencyFactor = pointPayment.CurrencyExchRate.CurrencyFactor.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    tLine.CurrencyCode = retailTransaction.Terminal.Store.Currency.Id;

                    tLine.CurrencyFactor = "1";
                }

                // The amount is the payment's value in the currency chosen above.
                tLine.Amount = tenderLine.Payment.Amount.Value;

                if (tenderLine.Voided)
                {
                    tLine.EntryStatus = EntryStatus.Voided;
                }
                else
                {
                    tLine.EntryStatus = EntryStatus.Valid;
                }

                transactionToSend.TenderLines.Add(tLine);
            }

            // Hospitality transactions overwrite StaffId with the transaction's own staff, while
            // StaffIdLoggedIn holds the terminal user; a retail transaction sends the terminal
            // user in both fields. A null menuTypesToPrint is sent as an empty list.
            if (retailTransaction is HospTransaction)
            {
                HospTransaction hospTransaction = retailTransaction as HospTransaction;

                transactionToSend.ReceiptNumber = hospTransaction.ReceiptNumber;

                transactionToSend.TableId = hospTransaction.TableId;
                transactionToSend.NumberOfCovers = hospTransaction.NumberOfCovers;
                transactionToSend.DiningTableDescription = hospTransaction.DiningTableDescription;
                transactionToSend.MaxSeatingCapacity = hospTransaction.MaxSeatingCapacity;
                transactionToSend.HospType = hospTransaction.HospTypeId;
                transactionToSend.MobileTranType = MobileTranType.Hospitality;
                transactionToSend.StaffId = hospTransaction.StaffId;
                transactionToSend.StaffIdLoggedIn = hospTransaction.Terminal.User.Id;

                transactionToSend.MenuTypes = menuTypesToPrint ?? new List<string>();
                transactionToSend.Unlock = shouldUnlockTransaction;
            }
            else
            {
                transactionToSend.MobileTranType = MobileTranType.Retail;

                transactionToSend.StaffId = retailTransaction.Terminal.User.Id;
                transactionToSend.StaffIdLoggedIn = retailTransaction.Terminal.User.Id;
            }

            transactionToSend.RefundedFromStoreNo = retailTransaction.RefundedFromStoreNo;
            transactionToSend.RefundedFromTerminalNo = retailTransaction.RefundedFromTerminalNo;
            transactionToSend.RefundedFromTransNo = retailTransaction.RefundedFromTransNo;
            transactionToSend.RefundedReceiptNo = retailTransaction.RefundedReceiptNo;

            return transactionToSend;
        }

        /// <summary>
        /// Hospitality shortcut to the outbound BuildTransaction, always in the normal rather than
        /// the precalculated discount mode.
        /// </summary>
        public TransactionPOS BuildHospTransaction(HospTransaction hospTransaction, List<string> selectedMenuTypes, bool unlockTransaction)
        {
            return BuildTransaction(hospTransaction, selectedMenuTypes, unlockTransaction);
        }

        #region TransactionPOS helpers
        /// <summary>
        /// Maps a server line discount to a domain discount with no currency and the server's
        /// amount, percentage and description. LineDiscount and MemberLineDiscount both become
        /// LineDiscount, and TotalDiscount becomes a TotalDiscount. Disc, GroupDiscount and
        /// PriceGroup become an AutomaticDiscount, and any other type becomes an UnknownDiscount.
        /// Line and total discounts are always marked as Amount entries, even when the server sent
        /// only a percentage.
        /// </summary>
        private MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts.Discount BuildEntity(TransactionPOSLineDisc transactionPosLineDisc)
        {
            MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts.Discount discount;

            switch (transactionPosLineDisc.DiscountType)
            {
                case DiscountType.LineDiscount:
                case DiscountType.MemberLineDiscount:
                    discount = new LineDiscount(null, 0.0M, transactionPosLineDisc.DiscountAmount, transactionPosLineDisc.DiscountPercent, transactionPosLineDisc.Description, DiscountEntryType.Amount);
                    break;
                case DiscountType.TotalDiscount:
                    discount = new TotalDiscount(null, 0.0M, transactionPosLineDisc.DiscountAmount, transactionPosLineDisc.DiscountPercent, transactionPosLineDisc.Description, DiscountEntryType.Amount);
                    break;
                case DiscountType.Disc:
                case DiscountType.GroupDiscount:
                case DiscountType.PriceGroup:
                    discount = new AutomaticDiscount(null, 0.0M, transactionPosLineDisc.DiscountAmount, transactionPosLineDisc.DiscountPercent, transactionPosLineDisc.Description);
                    break;
                default:
                    discount = new UnknownDiscount(null, 0.0M, transactionPosLineDisc.DiscountAmount, transactionPosLineDisc.DiscountPercent, transactionPosLineDisc.Description);
                    break;
            }

            return discount;
        }

        /// <summary>
        /// Turns one server tender line into a domain TenderLine. The three EFT enums are mapped
        /// first for every line, but they are used only when a CardPayment is built. The payment
        /// class follows the local tender type's function: foreign-currency cash gives
        /// CurrencyPayment, other cash gives CashPayment, a point card gives PointPayment, and
        /// every other function gives CardPayment.
        /// </summary>
        private TenderLine BuildEntity(DordaVia.Contracts.Data.POS.TenderLine tenderLine, ITenderTypeService tenderTypeService, ICurrencyService currencyService)
        {
            AuthorizationStatus authorizationStatus = AuthorizationStatus.Unknown;
            PaymentTransactionType paymentTransactionType = PaymentTransactionType.Sale;
            CardPayment.VerificationMethod verificationMethod = CardPayment.VerificationMethod.Unkown;

            // Unlike the outbound mapping, an unlisted authorization status, Unknown included,
            // arrives as NotSent.
            switch (tenderLine.EFTAuthStatus)
            {
                case EFTAuthorizationStatus.Approved:
                    authorizationStatus = AuthorizationStatus.Approved;
                    break;
                case EFTAuthorizationStatus.Declined:
                    authorizationStatus = AuthorizationStatus.Declined;
                    break;
                case EFTAuthorizationStatus.Pending:
                    authorizationStatus = AuthorizationStatus.Pending;
                    break;
                case EFTAuthorizationStatus.NotSent:
                    authorizationStatus = AuthorizationStatus.NotSent;
                    break;
                case EFTAuthorizationStatus.Error:
                    authorizationStatus = AuthorizationStatus.Error;
                    break;
                default:
                    authorizationStatus = AuthorizationStatus.NotSent;
                    break;
            }

            switch (tenderLine.EFTTransType)
            {
                case EFTTransactionType.Sale:
                    paymentTransactionType = PaymentTransactionType.Sale;
                    break;
                case EFTTransactionType.Refund:
                    paymentTransactionType = PaymentTransactionType.Refund;
                    break;
                case EFTTransactionType.Void:
                    paymentTransactionType = PaymentTransactionType.Void;
                    break;
                default:
                    paymentTransactionType = PaymentTransactionType.Sale;
                    break;
            }

            switch (tenderLine.EFTVerificationMethod)
            {
                case EFTVerificationMethod.Unset:
                    verificationMethod = CardPayment.VerificationMethod.Unset;
                    break;
                case EFTVerificationMethod.Chip:
                    verificationMethod = CardPayment.VerificationMethod.Chip;
                    break;
                case EFTVerificationMethod.Contactless:
                    verificationMethod = CardPayment.VerificationMethod.Contactless;
                    break;
                case EFTVerificationMethod.Manual:
                    verificationMethod = CardPayment.VerificationMethod.Manual;
                    break;
                case EFTVerificationMethod.MagStripe:
                    verificationMethod = CardPayment.VerificationMethod.MagStripe;
                    break;
                case EFTVerificationMethod.Online:
                    verificationMethod = CardPayment.VerificationMethod.Online;
                    break;
                case EFTVerificationMethod.Unkown:
                    verificationMethod = CardPayment.VerificationMethod.Unkown;
                    break;
                default:
                    verificationMethod = CardPayment.VerificationMethod.Unkown;
                    break;
            }

            // The tender type is resolved by id and the tender line's own store, and the currency
            // by code. The result of GetTenderById is dereferenced immediately, so it must not be
            // null.
            TenderType localTenderType = tenderTypeService.GetTenderById(tenderLine.TenderTypeId, tenderLine.StoreId);
            MelriVik.Mobile.POS.Core.Domain.Currencies.Currency localCurrency = currencyService.GetCurrency(tenderLine.CurrencyCode);

            Payment payment;
            if (localTenderType.Function == TenderTypeFunction.Cash)
            {
                if (localTenderType.ForeignCurrency)
                {
                    payment = new CurrencyPayment();
                    MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate currencyExchRate = new MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate(tenderLine.CurrencyCode);

                    // The exchange factor is parsed from text with the invariant culture through
                    // SafeDecimal, matching how the outbound path formats it.
                    currencyExchRate.CurrencyFactor = SafeDecimal(tenderLine.CurrencyFactor);

                    // Every branch wraps the amount as Money in the currency resolved by code and
                    // copies store, terminal, staff and time from the tender line.
                    Money money = new Money(tenderLine.Amount, localCurrency);
                    payment.Amount = money;
                    payment.TenderType = localTenderType;
                    payment.StoreId = tenderLine.StoreId;
                    payment.TerminalId = tenderLine.TerminalId;
                    payment.StaffId = tenderLine.StaffId;
                    payment.DateTime = tenderLine.EFTDateTime;
                    ((CurrencyPayment)payment).Currency = localCurrency;
                    ((CurrencyPayment)payment).CurrencyExchRate = currencyExchRate;
                }
                else
                {
                    payment = new CashPayment();
                    Money money = new Money(tenderLine.Amount, localCurrency);
                    payment.Amount = money;
                    payment.TenderType = localTenderType;
                    payment.StoreId = tenderLine.StoreId;
                    payment.TerminalId = tenderLine.TerminalId;
                    payment.StaffId = tenderLine.StaffId;
                    payment.DateTime = tenderLine.EFTDateTime;
                }
            }
            else if (localTenderType.Function == TenderTypeFunction.Pointcard)
            {
                payment = new PointPayment();

                MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate currencyExchRate = new MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate(tenderLine.CurrencyCode);

                currencyExchRate.CurrencyFactor = SafeDecimal(tenderLine.CurrencyFactor);

                Money money = new Money(tenderLine.Amount, localCurrency);
                payment.Amount = money;
                payment.TenderType = localTenderType;
                payment.StoreId = tenderLine.StoreId;
                payment.TerminalId = tenderLine.TerminalId;
                payment.StaffId = tenderLine.StaffId;
                payment.DateTime = tenderLine.EFTDateTime;
                ((PointPayment)payment).Currency = localCurrency;
                ((PointPayment)payment).CurrencyExchRate = currencyExchRate;
            }
            else
            {
                // Card payments also receive the mapped authorization status, transaction type and
                // verification method, plus a copy of each receipt-info entry.
                payment = new CardPayment();
                Money money = new Money(tenderLine.Amount, localCurrency);
                payment.Amount = money;
                payment.TenderType = localTenderType;
                payment.StoreId = tenderLine.StoreId;
                payment.TerminalId = tenderLine.TerminalId;
                payment.StaffId = tenderLine.StaffId;
                payment.DateTime = tenderLine.EFTDateTime;

                ((CardPayment)payment).AuthenticationCode = tenderLine.EFTAuthCode;
                ((CardPayment)payment).CardNumber = tenderLine.EFTCardNumber;
                ((CardPayment)payment).CardType = tenderLine.EFTCardName;
                ((CardPayment)payment).EFTMessage = tenderLine.EFTMessage;
                ((CardPayment)payment).EFTTransactionId = tenderLine.EFTTransactionId;
                ((CardPayment)payment).AuthorizationStatus = authorizationStatus;
                ((CardPayment)payment).TransactionType = paymentTransactionType;
                ((CardPayment)payment).EFTVerificationMethod = verificationMethod;
                foreach (var key in tenderLine.ReceiptInfo)
                {
                    ((CardPayment)payment).ReceiptInfo.Add(key.Key, key.Value);
                }
            }

            // The tender line number comes from Id: "3" gives 3, and anything non-numeric gives 0.
            int lineNumber = 0;
            Int32.TryParse(tenderLine.Id, out lineNumber);

            return new TenderLine(lineNumber,
                                    payment,
                                    tenderLine.EntryStatus == EntryStatus.Voided);
        }

        /// <summary>
        /// Builds a display-only TransactionForStaticDisplay from a Transaction contract, resolving
        /// currencies through a local currency repository. A sale line without ItemDescription is
        /// taken from the local item store. A sale line with a description is rebuilt from the
        /// server fields alone, with variant and unit of measure created from their ids and
        /// descriptions.
        /// </summary>
        public TransactionForStaticDisplay BuildEntity(DordaVia.Contracts.Data.POS.Transaction transaction)
        {
            CurrencyRepository currRepository = new CurrencyRepository();
            ItemRepository itemRepository = new ItemRepository();

            TransactionForStaticDisplay returnTrans = new TransactionForStaticDisplay(transaction.Id);
            returnTrans.Amount = transaction.Amount;
            returnTrans.Date = transaction.Date;
            returnTrans.DiscountAmount = transaction.DiscountAmount;
            returnTrans.NetAmount = transaction.NetAmount;
            returnTrans.ReceiptNumber = transaction.ReceiptNumber;
            returnTrans.Staff = transaction.Staff;
            // Terminal and store are constructed from ids only, plus the store name; nothing else
            // on them is filled.
            returnTrans.Terminal = new MelriVik.Mobile.POS.Core.Domain.Terminals.Terminal(transaction.Terminal);
            returnTrans.Terminal.Store = new MelriVik.Mobile.POS.Core.Domain.Terminals.Store(transaction.StoreId);
            returnTrans.Terminal.Store.Name = transaction.StoreName;
            returnTrans.VatAmount = transaction.VatAmount;

            returnTrans.Currency = currRepository.GetCurrency(transaction.CurrencyCode);

            //SaleLines
            foreach (DordaVia.Contracts.Data.POS.SaleLine saleLine in transaction.SaleLines)
            {
                TransactionForStaticDisplaySaleLine sl = new TransactionForStaticDisplaySaleLine();

                sl.Amount = saleLine.Amount;
                sl.DiscountAmount = saleLine.DiscountAmount;
                sl.LineNo = saleLine.LineNo;
                // An empty description means the item is read locally by id with an empty unit of
                // measure. The result is used directly, so the lookup must return an item.
                if (string.IsNullOrEmpty(saleLine.ItemDescription))
                {
                    sl.Item = itemRepository.GetRetailItemById(saleLine.ItemId, "");
                    // When a variant id is present, all variants of the item are loaded, and the
                    // selected one is the first with a matching id, or null when none matches.
                    if (!string.IsNullOrEmpty(saleLine.Variant))
                    {
                        var variants = itemRepository.GetVariantsByItemId(saleLine.ItemId);
                        sl.Item.Variants = variants;
                        sl.Item.SelectedVariant = variants.FirstOrDefault(x => x.Id == saleLine.Variant);
                    }
                }
                else
                {
                    //no local item (from BO)
                    sl.Item = new RetailItem(saleLine.ItemId);
                    sl.Item.Description = saleLine.ItemDescription;
                    sl.Item.SelectedVariant = new Variant(saleLine.Variant);
                    sl.Item.SelectedVariant.VariantDimension1 = saleLine.VariantDescription;
                    sl.Item.UnitOfMeasure = new MelriVik.Mobile.POS.Core.Domain.Items.UnitOfMeasure(saleLine.Uom);
                    sl.Item.UnitOfMeasure.Description = saleLine.UomDescription;
                }
                sl.Quantity = saleLine.Quantity;
                sl.RefundQuantity = saleLine.RefundQuantity;
                // Each sale line and tender line resolves its own currency code, so lines can
                // differ from the header currency.
                sl.Currency = currRepository.GetCurrency(saleLine.CurrencyCode);

                returnTrans.SaleLines.Add(sl);
            }

            //TenderLines
            foreach (DordaVia.Contracts.Data.POS.TenderLine tenderLine in transaction.TenderLines)
            {
                TransactionForStaticDisplayTenderLine tl = new TransactionForStaticDisplayTenderLine();

                tl.Amount = tenderLine.Amount;
                tl.currency = currRepository.GetCurrency(tenderLine.CurrencyCode);
                tl.TenderTypeId = tenderLine.TenderTypeId;

                returnTrans.TenderLines.Add(tl);
            }


            return returnTrans;
        }
        #endregion    

        #region Common helpers
        /// <summary>
        /// Returns the Text of each print buffer response in the same order; an empty input gives
        /// an empty list.
        /// </summary>
        public List<string> BuildPrintBuffer(List<PrintBufferResponse> printBufferResponse)
        {
            var list = new List<string>();

            foreach(var bufferResponse in printBufferResponse)
            {
                list.Add(bufferResponse.Text);
            }

            return list;
        }

        /// <summary>
        /// Builds one journal entry per latest transaction, kept in response order.
        /// </summary>
        public List<TransactionJournalEntry> BuildTransactionJournalEntryList(DordaVia.Contracts.Data.POS.TransactionsGetLatestResponse response)
        {
            List<TransactionJournalEntry> entries = new List<TransactionJournalEntry>();
            foreach(var latestTransaction in response.LatestTransactions)
            {
                entries.Add(BuildTransactionJournalEntry(latestTransaction));
            }

            return entries;
        }

        /// <summary>
        /// TransAmount arrives as text and is parsed with SafeDecimal, so "12.50" gives 12.50 in
        /// the currency resolved from CurrencyCode.
        /// </summary>
        public TransactionJournalEntry BuildTransactionJournalEntry(DordaVia.Contracts.Data.POS.TransactionGetLatestResponseLine response)
        {
            CurrencyRepository currencyRepository = new CurrencyRepository();

            TransactionJournalEntry entry = new TransactionJournalEntry();

            entry.Amount = new Money(SafeDecimal(response.TransAmount), currencyRepository.GetCurrency(response.CurrencyCode));
            entry.MemberCardNumber = response.MemberCardNo;
            entry.ReceiptNumber = response.ReceiptNo;
            entry.StoreId = response.StoreId;
            entry.TerminalId = response.TerminalId;
            entry.TransactionDateTime = response.TransDate;
            entry.TransactionId = response.Id;
            entry.TransactionNumber = response.TransactionNo;

            return entry;
        }
        #endregion

        #region Transaction by receiptnumber
        /// <summary>
        /// Builds a JournalTransaction from a transaction info response by splitting its lines on
        /// LineType: Payment lines become tender lines, Item lines become sale lines, and lines of
        /// other types are ignored. Amounts arrive as strings and go through SafeDecimal, so any
        /// malformed number throws.
        /// </summary>
        public JournalTransaction BuildJournalTransaction(DordaVia.Contracts.Data.POS.TransactionGetInfoResponse response)
        {
            JournalTransaction journalTransaction = new JournalTransaction();
            journalTransaction.ReceiptNumber = response.ReceiptNo;
            journalTransaction.StaffId = response.StaffId;
            journalTransaction.StoreId = response.StoreId;
            journalTransaction.TerminalId = response.TerminalId;
            journalTransaction.TransactionDateTime = response.TransDate;
            journalTransaction.TransactionId = response.Id;
            journalTransaction.TransactionNumber = response.TransactionNo;
            CurrencyRepository currencyRepository = new CurrencyRepository();

            //find SaleLine
            var saleLine = response.Lines.Where(x => x.LineType == LineType.Item && SafeDecimal(x.NetAmount) + SafeDecimal(x.TAXAmount) != 0).FirstOrDefault();
            decimal taxPercentage = 0M;
            if (saleLine != null)
            {
                decimal netAmount = SafeDecimal(saleLine.NetAmount);
                decimal tax = SafeDecimal(saleLine.TAXAmount);

                // The rate is a fraction of the gross, not a percentage: net 80 and tax 20 give
                // 0.2. With no qualifying line it stays 0, and the same rate is stamped on every
                // tender line.
                taxPercentage = tax / (netAmount + tax);
            }
            
            foreach(var tenderLine in response.Lines.Where(x => x.LineType == LineType.Payment))
            {
                JournalTransactionTenderLine journalTransactionTenderLine = new JournalTransactionTenderLine();

                journalTransactionTenderLine.EFTAuthCode = tenderLine.EFTAuthCode;
                journalTransactionTenderLine.EFTCardName = tenderLine.EFTCardName;
                journalTransactionTenderLine.EFTCardNumber = tenderLine.EFTCardNumber;
                journalTransactionTenderLine.EFTMessage = tenderLine.EFTMessage;
                journalTransactionTenderLine.EFTTransactionId = tenderLine.EFTTransactionId;
                // Verification methods map name for name, and unlisted values become Unkown.
                switch (tenderLine.EFTVerificationMethod)
                {
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Unset:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Unset;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Chip:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Chip;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Contactless:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Contactless;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Manual:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Manual;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.MagStripe:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.MagStripe;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Online:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Online;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Unkown:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Unkown;
                        break;
                    default:
                        journalTransactionTenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Unkown;
                        break;
                }
                MelriVik.Mobile.POS.Core.Domain.Currencies.Currency currency = currencyRepository.GetCurrency(tenderLine.CurrencyCode);
                // Tender amounts use the tender line's own currency code.
                journalTransactionTenderLine.NetAmount = new Money(SafeDecimal(tenderLine.NetAmount), currency);
                journalTransactionTenderLine.TAXAmount = new Money(SafeDecimal(tenderLine.TAXAmount), currency);
                journalTransactionTenderLine.TAXPercentage = taxPercentage;
                journalTransactionTenderLine.TenderDescription = tenderLine.TenderDescription;
                // The tender type enum is cast straight from ItemId parsed as an unsigned integer,
                // so ItemId must hold digits.
                journalTransactionTenderLine.TenderType = (JournalTransactionTenderType)Convert.ToUInt32(tenderLine.ItemId);
                journalTransactionTenderLine.TransDate = tenderLine.TransDate;
                journalTransaction.TenderLines.Add(journalTransactionTenderLine);
            }

            // All item lines are listed, including those with zero amounts that the tax-rate
            // search skipped.
            foreach (var itemLine in response.Lines.Where(x => x.LineType == LineType.Item))
            {
                JournalTransactionSaleLine journalTransactionSaleLine = new JournalTransactionSaleLine();

                MelriVik.Mobile.POS.Core.Domain.Currencies.Currency currency = currencyRepository.GetCurrency(itemLine.CurrencyCode);
                journalTransactionSaleLine.DiscountAmount = new Money(SafeDecimal(itemLine.DiscountAmount), currency);
                journalTransactionSaleLine.ItemDescription = itemLine.ItemDescription;
                journalTransactionSaleLine.ItemId = itemLine.ItemId;
                journalTransactionSaleLine.NetAmount = new Money(SafeDecimal(itemLine.NetAmount), currency);
                journalTransactionSaleLine.Quantity = SafeDecimal(itemLine.Quantity);
                journalTransactionSaleLine.TAXAmount = new Money(SafeDecimal(itemLine.TAXAmount), currency);
                journalTransactionSaleLine.Uom = itemLine.Uom;
                journalTransactionSaleLine.UomDescription = itemLine.UomDescription;
                journalTransactionSaleLine.VariantDescription = itemLine.VariantDescription;
                journalTransactionSaleLine.VariantId = itemLine.VariantId;
                journalTransaction.SaleLines.Add(journalTransactionSaleLine);
            }

            return journalTransaction;
        }

        /// <summary>
        /// Parses with the invariant culture under Convert.ToDecimal's number rules. Null gives 0
        /// and "1.5" gives 1.5, but because comma is the invariant group separator, "1,5" gives 15.
        /// Text that is not a number throws FormatException.
        /// </summary>
        private decimal SafeDecimal(string val)
        {
            return Convert.ToDecimal(val, CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Copies a TransactionPOS into the TransactionDTO that HospTransaction.BuildFromDTO
        /// consumes, attaching a new ItemRepository to it. Line handling mirrors the inbound
        /// BuildTransaction: lines without ItemId are dropped, income/expense lines become
        /// IncomeExpenseLineDTOs, and all others become ItemLineDTOs. Each tender line gets a
        /// Payment built here, with the class chosen from the local tender type as in the tender
        /// BuildEntity overload.
        /// </summary>
        private TransactionDTO GetTransactionDTO(DordaVia.Contracts.Data.POS.TransactionPOS transResponse)
        {
            CurrencyRepository _currencyLocalRepo = new CurrencyRepository();
            TenderTypeRepository _tenderTypeLocalRepository = new TenderTypeRepository();

            TransactionDTO trans = new TransactionDTO();
            trans.iItemLocalRepository = new ItemRepository();

            /*Main*/
            trans.Id = transResponse.Id;
            trans.TransactionNo = transResponse.TransactionNumber;
            trans.ReceiptNo = transResponse.ReceiptNumber;

            trans.BeginDate = transResponse.TransactionDate;

            // The decimals are written out and parsed back with the invariant culture, which keeps
            // the same numeric value.
            trans.ManualTotalDiscountAmount = SafeDecimal(transResponse.ManualTotalDiscAmount.ToString(CultureInfo.InvariantCulture));
            trans.ManualTotalPercentage = SafeDecimal(transResponse.ManualTotalDiscPercent.ToString(CultureInfo.InvariantCulture));
            trans.MemberCardNo = transResponse.CardNumber;
            trans.MemberPriceGroupCode = transResponse.MemberPriceGroupCode;
            trans.CustomerId = transResponse.CustomerId;
            trans.CustDiscGroup = transResponse.CustDiscGroup;
            trans.CurrencyCode = transResponse.CurrencyCode;

            /*Hosp*/
            trans.TableId = transResponse.TableId;
            trans.NumberOfCovers = transResponse.NumberOfCovers;
            trans.DiningTableDescription = transResponse.DiningTableDescription;
            trans.MaxSeatingCapacity = transResponse.MaxSeatingCapacity;
            trans.HospTypeId = transResponse.HospType;

            /*Lines*/
            foreach (var transactionLine in transResponse.TransactionLines)
            {
                // Same rule as the inbound BuildTransaction: a line with a null or empty ItemId is
                // skipped, whatever its type.
                if (!string.IsNullOrEmpty(transactionLine.ItemId))
                {
                    if (transactionLine.LineType == LineType.IncomeExpense)
                    {
                        //Income/Expense
                        IncomeExpenseLineDTO exp = new IncomeExpenseLineDTO();
                        exp.lineNo = transactionLine.LineNumber;
                        exp.accountNo = transactionLine.ItemId;
                        exp.amount = transactionLine.NetAmount;
                        exp.tenderLineReference = transactionLine.EFTTransactionNo;
                        exp.voided = false;

                        if (transactionLine.EntryStatus == EntryStatus.Voided)
                        {
                            exp.voided = true;
                        }

                        trans.incomeExpenseLines.Add(exp);
                    }
                    else
                    {
                        //Item            
                        ItemLineDTO itemLineDTO = new ItemLineDTO();

                        itemLineDTO.LineNumber = transactionLine.LineNumber;
                        itemLineDTO.ItemId = transactionLine.ItemId;
                        itemLineDTO.BarcodeId = transactionLine.BarcodeId;
                        // Voided is derived only from EntryStatus; every other status counts as
                        // not voided.
                        itemLineDTO.Voided = false;
                        if (transactionLine.EntryStatus == EntryStatus.Voided)
                        {
                            itemLineDTO.Voided = true;
                        }

                        itemLineDTO.IsReturnLine = transactionLine.IsReturnLine;
                        itemLineDTO.ManualDiscountAmount = transactionLine.ManualDiscountAmount;
                        itemLineDTO.ManualDiscountPercentage = transactionLine.ManualDiscountPercent;
                        itemLineDTO.ManualPrice = transactionLine.ManualPrice;
                        itemLineDTO.NetAmount = transactionLine.NetAmount;
                        itemLineDTO.NetPrice = transactionLine.NetPrice;
                        itemLineDTO.Price = transactionLine.Price;
                        itemLineDTO.Qty = transactionLine.Quantity;
                        itemLineDTO.TaxAmount = transactionLine.TAXAmount;
                        itemLineDTO.UomId = transactionLine.Uom;
                        itemLineDTO.VariantId = transactionLine.VariantId;
                        // CoverId is passed on as unparsed text here, and the external id is read
                        // from ExternalLineNoRO.
                        itemLineDTO.SeatId = transactionLine.CoverId;
                        itemLineDTO.ExternalIdRO = transactionLine.ExternalLineNoRO;
                        itemLineDTO.KitchenRoutingRO = transactionLine.KitchenRoutingRO;
                        itemLineDTO.LineKitchenStatusRO = transactionLine.LineKitchenStatusRO;
                        itemLineDTO.LineKitchenStatusCodeRO = transactionLine.LineKitchenStatusCodeRO;
                        itemLineDTO.ItemDescriptionRO = transactionLine.ItemDescriptionRO;
                        itemLineDTO.MenuTypeId = transactionLine.MenuTypeId;
                        itemLineDTO.MenuTypeCode = transactionLine.MenuTypeCode;
                        itemLineDTO.IsADeal = transactionLine.IsADeal;

                        // Modifiers are merged before conversion, as in the inbound
                        // BuildTransaction. Text modifiers are split by IsFreeText into
                        // TextModifierDTOs and FreeTextDTOs, both built by the same converter.
                        MergeModifierLines(transactionLine.ModifierLines).ForEach(x => itemLineDTO.ModifierDTOs.Add(GetModifierDTO(x)));
                        transactionLine.DealLines.ForEach(x => itemLineDTO.DealLineDTOs.Add(GetDealLineDTO(x)));
                        transactionLine.TextModifierLines.Where(x => !x.IsFreeText).ToList().ForEach(x => itemLineDTO.TextModifierDTOs.Add(GetTextModifierDTO(x)));
                        transactionLine.TextModifierLines.Where(x => x.IsFreeText).ToList().ForEach(x => itemLineDTO.FreeTextDTOs.Add(GetTextModifierDTO(x)));

                        foreach (DordaVia.Contracts.Data.POS.TransactionPOSLineDisc transactionPosLineDisc in transactionLine.TransactionLineDiscounts)
                        {
                            DiscountLineDTO discountLine = new DiscountLineDTO();

                            discountLine.Description = transactionPosLineDisc.Description;
                            discountLine.DiscountAmount = transactionPosLineDisc.DiscountAmount;
                            discountLine.DiscountPercent = transactionPosLineDisc.DiscountPercent;

                            // Server discount types collapse onto the DTO types: both line kinds
                            // become LineDiscount, and any type without a match becomes NotSet.
                            if (transactionPosLineDisc.DiscountType == DiscountType.LineDiscount
                                || transactionPosLineDisc.DiscountType == DiscountType.MemberLineDiscount)
                            {
                                discountLine.DiscountType = DiscountLineDTO.DiscType.LineDiscount;
                            }
                            else if (transactionPosLineDisc.DiscountType == DiscountType.TotalDiscount)
                            {
                                discountLine.DiscountType = DiscountLineDTO.DiscType.TotalDiscount;
                            }
                            else if (transactionPosLineDisc.DiscountType == DiscountType.Disc)
                            {
                                discountLine.DiscountType = DiscountLineDTO.DiscType.Discount;
                            }
                            else if (transactionPosLineDisc.DiscountType == DiscountType.GroupDiscount)
                            {
                                discountLine.DiscountType = DiscountLineDTO.DiscType.GroupDiscount;
                            }
                            else if (transactionPosLineDisc.DiscountType == DiscountType.PriceGroup)
                            {
                                discountLine.DiscountType = DiscountLineDTO.DiscType.PriceGroup;
                            }
                            else
                            {
                                discountLine.DiscountType = DiscountLineDTO.DiscType.NotSet;
                            }

                            itemLineDTO.Discounts.Add(discountLine);
                        }

                        trans.itemLines.Add(itemLineDTO);
                    }
                }



            }

            /*TenderLines*/
            foreach (var transactionTenderline in transResponse.TenderLines)
            {
                TenderLineDTO tenderLine = new TenderLineDTO();

                int lineNumber = 0;
                // The tender line number is parsed from ExternalId here, not from Id as in the
                // tender BuildEntity; non-numeric text gives 0.
                Int32.TryParse(transactionTenderline.ExternalId, out lineNumber);

                tenderLine.lineNo = lineNumber;

                tenderLine.tenderTypeId = transactionTenderline.TenderTypeId;
                tenderLine.terminalId = transactionTenderline.TerminalId;
                tenderLine.storeId = transactionTenderline.StoreId;
                tenderLine.staffId = transactionTenderline.StaffId;
                tenderLine.amount = transactionTenderline.Amount;
                tenderLine.currencyCode = transactionTenderline.CurrencyCode;
                tenderLine.voided = transactionTenderline.EntryStatus == EntryStatus.Voided;
                tenderLine.dateTime = transactionTenderline.EFTDateTime;
                tenderLine.EFTCardNumber = transactionTenderline.EFTCardNumber;
                tenderLine.EFTCardName = transactionTenderline.EFTCardName;
                // EFTCardType and EFTCardName are both filled from the single EFTCardName field.
                tenderLine.EFTCardType = transactionTenderline.EFTCardName;
                tenderLine.EFTAuthCode = transactionTenderline.EFTAuthCode;
                tenderLine.EFTMessage = transactionTenderline.EFTMessage;
                tenderLine.EFTTransactionId = transactionTenderline.EFTTransactionId;

                // The enum mappings give the same results as the tender BuildEntity: unlisted
                // statuses become NotSent, unlisted transaction types become Sale, and unlisted
                // verification methods become Unkown.
                switch (transactionTenderline.EFTAuthStatus)
                {
                    case DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Approved:
                        tenderLine.AuthorizationStatus = AuthorizationStatus.Approved;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Declined:
                        tenderLine.AuthorizationStatus = AuthorizationStatus.Declined;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Pending:
                        tenderLine.AuthorizationStatus = AuthorizationStatus.Pending;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.NotSent:
                        tenderLine.AuthorizationStatus = AuthorizationStatus.NotSent;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTAuthorizationStatus.Error:
                        tenderLine.AuthorizationStatus = AuthorizationStatus.Error;
                        break;
                    default:
                        tenderLine.AuthorizationStatus = AuthorizationStatus.NotSent;
                        break;
                }

                switch (transactionTenderline.EFTTransType)
                {
                    case DordaVia.Contracts.Data.POS.EFTTransactionType.Sale:
                        tenderLine.TransactionType = PaymentTransactionType.Sale;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTTransactionType.Refund:
                        tenderLine.TransactionType = PaymentTransactionType.Refund;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTTransactionType.Void:
                        tenderLine.TransactionType = PaymentTransactionType.Void;
                        break;
                    default:
                        tenderLine.TransactionType = PaymentTransactionType.Sale;
                        break;
                }

                switch (transactionTenderline.EFTVerificationMethod)
                {
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Unset:
                        tenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Unset;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Chip:
                        tenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Chip;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Contactless:
                        tenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Contactless;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Manual:
                        tenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Manual;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.MagStripe:
                        tenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.MagStripe;
                        break;
                    case DordaVia.Contracts.Data.POS.EFTVerificationMethod.Online:
                        tenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Online;
                        break;
                    default:
                        tenderLine.EFTVerificationMethod = CardPayment.VerificationMethod.Unkown;
                        break;
                }


                // The tender type lookup uses the transaction's StoreId rather than the tender
                // line's, and passes true as a third argument.
                TenderType localTenderType = _tenderTypeLocalRepository.GetTenderById(transactionTenderline.TenderTypeId, transResponse.StoreId, true);
                MelriVik.Mobile.POS.Core.Domain.Currencies.Currency localCurrency = _currencyLocalRepo.GetCurrency(transactionTenderline.CurrencyCode);

                // Create TenderLineDTO
                Payment payment;
                // The payment class follows the tender function exactly as in the tender
                // BuildEntity, and the type tests below fill each kind.
                if (localTenderType.Function == TenderTypeFunction.Cash)
                {
                    if (localTenderType.ForeignCurrency)
                    {
                        payment = new CurrencyPayment();
                    }
                    else
                    {
                        payment = new CashPayment();
                    }
                }
                else if (localTenderType.Function == TenderTypeFunction.Pointcard)
                {
                    payment = new PointPayment();
                }
                else
                {
                    payment = new CardPayment();
                }

                if (payment is CurrencyPayment)
                {
                    MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate currencyExchRate = new MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate(transactionTenderline.CurrencyCode);

                    currencyExchRate.CurrencyFactor = SafeDecimal(transactionTenderline.CurrencyFactor);

                    Money money = new Money(transactionTenderline.Amount, localCurrency);
                    CurrencyPayment currPay = payment as CurrencyPayment;
                    currPay.Amount = money;
                    currPay.TenderType = localTenderType;
                    // Store, terminal, staff and time are copied from the DTO fields filled above,
                    // which hold the tender line's own values.
                    currPay.StoreId = tenderLine.storeId;
                    currPay.TerminalId = tenderLine.terminalId;
                    currPay.StaffId = tenderLine.staffId;
                    currPay.DateTime = tenderLine.dateTime;
                    currPay.Currency = localCurrency;
                    currPay.CurrencyExchRate = currencyExchRate;

                    tenderLine.payment = currPay;
                }
                else if (payment is PointPayment)
                {
                    MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate currencyExchRate = new MelriVik.Mobile.POS.Core.Domain.Currencies.CurrencyExchRate(transactionTenderline.CurrencyCode);

                    currencyExchRate.CurrencyFactor = SafeDecimal(transactionTenderline.CurrencyFactor);

                    Money money = new Money(transactionTenderline.Amount, localCurrency);
                    PointPayment pointPayment = payment as PointPayment;
                    pointPayment.Amount = money;
                    pointPayment.TenderType = localTenderType;
                    pointPayment.StoreId = tenderLine.storeId;
                    pointPayment.TerminalId = tenderLine.terminalId;
                    pointPayment.StaffId = tenderLine.staffId;
                    pointPayment.DateTime = tenderLine.dateTime;
                    pointPayment.Currency = localCurrency;
                    pointPayment.CurrencyExchRate = currencyExchRate;

                    tenderLine.payment = pointPayment;
                }
                else
                {
                    // Cash and card payments fall back to the transaction's currency when the
                    // tender's code resolves to an UnknownCurrency. Currency and point payments
                    // keep whatever the lookup returned.
                    if (localCurrency is UnknownCurrency)
                    {
                        localCurrency = _currencyLocalRepo.GetCurrency(transResponse.CurrencyCode);
                    }

                    Money money = new Money(transactionTenderline.Amount, localCurrency);
                    payment.Amount = money;
                    payment.TenderType = localTenderType;
                    payment.StoreId = tenderLine.storeId;
                    payment.TerminalId = tenderLine.terminalId;
                    payment.StaffId = tenderLine.staffId;
                    payment.DateTime = tenderLine.dateTime;

                    if (payment is CardPayment)
                    {
                        CardPayment cardPayment = payment as CardPayment;

                        cardPayment.AuthenticationCode = transactionTenderline.EFTAuthCode;
                        cardPayment.CardNumber = transactionTenderline.EFTCardNumber;
                        cardPayment.CardType = transactionTenderline.EFTCardName;
                        cardPayment.EFTMessage = transactionTenderline.EFTMessage;
                        cardPayment.EFTTransactionId = transactionTenderline.EFTTransactionId;
                        cardPayment.AuthorizationStatus = tenderLine.AuthorizationStatus;
                        cardPayment.TransactionType = tenderLine.TransactionType;
                        cardPayment.EFTVerificationMethod = tenderLine.EFTVerificationMethod;
                        foreach (var key in transactionTenderline.ReceiptInfo)
                        {
                            cardPayment.ReceiptInfo.Add(key.Key, key.Value);
                        }

                        tenderLine.payment = cardPayment;
                    }
                    else
                    {
                        tenderLine.payment = payment;
                    }
                }




                trans.tenderLines.Add(tenderLine);
            }

            return trans;
        }

        /// <summary>
        /// Drops voided modifier lines, then merges lines sharing a GetModifierDTOId key into the
        /// first line of each group, summing quantity, discount, manual discount, net and tax. Two
        /// lines keyed "G|S" with quantities 1 and 2 and nets 1.00 and 2.00 become one line with
        /// quantity 3 and net 3.00. Price and the other fields keep the first line's values, groups
        /// keep the order of their first line, and the caller's line objects are changed in place.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.ModifierLine> MergeModifierLines(List<DordaVia.Contracts.Data.POS.ModifierLine> unmergedLines)
        {
            var toReturn = new List<DordaVia.Contracts.Data.POS.ModifierLine>();
            // Voided lines are removed before grouping, so they add nothing to the sums and can
            // never be the line that carries them.
            unmergedLines = unmergedLines.Where(x => x.EntryStatus != EntryStatus.Voided).ToList();

            var overlappingMods = unmergedLines.GroupBy(x => GetModifierDTOId(x));
            foreach (var modGroup in overlappingMods)
            {
                decimal quantity = 0M;
                decimal discountAmount = 0M;
                decimal manualDiscountAmount = 0M;
                decimal netAmount = 0M;
                decimal tax = 0M;
                foreach (var mod in modGroup)
                {
                    quantity += mod.Quantity;
                    discountAmount += mod.DiscountAmount;
                    manualDiscountAmount += mod.ManualDiscountAmount;
                    netAmount += mod.NetAmount;
                    tax += mod.TAXAmount;
                }

                // The kitchen statuses of the group are reduced to one value by
                // GetMergedKitchenStatus; an empty result leaves the first line's own status in
                // place.
                var mergedKitchenStatus = GetMergedKitchenStatus(modGroup.Select(x => x.KitchenStatusRO).ToList());

                var modifier = modGroup.First();
                modifier.Quantity = quantity;
                modifier.DiscountAmount = discountAmount;
                modifier.ManualDiscountAmount = manualDiscountAmount;
                modifier.NetAmount = netAmount;
                modifier.TAXAmount = tax;

                if (string.IsNullOrEmpty(mergedKitchenStatus) == false)
                {
                    modifier.KitchenStatusRO = mergedKitchenStatus;
                }

                toReturn.Add(modifier);
            }

            return toReturn;
        }

        /// <summary>
        /// Works like MergeModifierLines for deal line items, but keeps voided entries and has no
        /// manual discount to sum. The grouping key comes from GetDealLineItemDTOId, which needs
        /// the deal line to know how many items it holds.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.DealLineItem> MergeDealLineItems(List<DordaVia.Contracts.Data.POS.DealLineItem> unmergedItems, DordaVia.Contracts.Data.POS.DealLine dl)
        {
            var toReturn = new List<DordaVia.Contracts.Data.POS.DealLineItem>();

            var overlappingItems = unmergedItems.GroupBy(x => GetDealLineItemDTOId(x, dl));
            foreach (var modGroup in overlappingItems)
            {
                decimal quantity = 0M;
                decimal discountAmount = 0M;
                decimal netAmount = 0M;
                decimal tax = 0M;
                foreach (var mod in modGroup)
                {
                    quantity += mod.Quantity;
                    discountAmount += mod.DiscountAmount;
                    netAmount += mod.NetAmount;
                    tax += mod.TAXAmount;
                }

                var mergedKitchenStatus = GetMergedKitchenStatus(modGroup.Select(x => x.KitchenStatusRO).ToList());

                var modifier = modGroup.First();
                modifier.Quantity = quantity;
                modifier.DiscountAmount = discountAmount;
                modifier.NetAmount = netAmount;
                modifier.TAXAmount = tax;

                if (string.IsNullOrEmpty(mergedKitchenStatus) == false)
                {
                    modifier.KitchenStatusRO = mergedKitchenStatus;
                }

                toReturn.Add(modifier);
            }

            return toReturn;
        }

        /// <summary>
        /// Reduces the kitchen statuses of merged lines to one value. A single distinct status is
        /// returned as is, so ["1","1"] gives "1"; any "3" in the mix gives "3"; and "1" together
        /// with "2" also gives "3". Otherwise the first status other than "0" and "4" is taken, so
        /// ["0","2"] gives "2", while ["0","4"] or an empty list gives an empty string.
        /// </summary>
        private string GetMergedKitchenStatus(List<string> kitchenStatuses)
        {
            var kitchenStatus = string.Empty;

            var distinctKitchenStatus = kitchenStatuses.Distinct().ToList();

            if (distinctKitchenStatus.Count == 1)
            {
                kitchenStatus = distinctKitchenStatus.First();
            }
            else if (distinctKitchenStatus.Contains("3")) // 3 = Started
            {
                kitchenStatus = "3"; // 3 = Started
            }
            else if (distinctKitchenStatus.Contains("1") && distinctKitchenStatus.Contains("2")) // 1 = Ready and 2 = Served
            {
                kitchenStatus = "3"; //ie different statuses, part of line has been started atleast - 3 = Started
            }
            else
            {
                kitchenStatus = distinctKitchenStatus.Where(x => (x != "0" && x != "4")).FirstOrDefault(); //0 = Not Set, 4 = Rerouted
                if (kitchenStatus == null)
                {
                    kitchenStatus = string.Empty;
                }
            }

            return kitchenStatus;
        }

        /// <summary>
        /// Converts a server modifier line to a ModifierDTO. Id and IsIngredient are derived from
        /// the line's codes, and the remaining fields are copied.
        /// </summary>
        private ModifierDTO GetModifierDTO(DordaVia.Contracts.Data.POS.ModifierLine modifierLine)
        {
            ModifierDTO modifierDTO = new ModifierDTO();

            modifierDTO.Id = GetModifierDTOId(modifierLine);
            modifierDTO.IsIngredient = GetModifierDTOIsIngredient(modifierLine);

            modifierDTO.PriceReductionOnExclusion = modifierLine.PriceReductionOnExclusion;

            modifierDTO.ItemId = modifierLine.ItemId;
            modifierDTO.Qty = modifierLine.Quantity;
            modifierDTO.Description = modifierLine.Description;
            modifierDTO.Price = modifierLine.Price;
            modifierDTO.NetPrice = modifierLine.NetPrice;
            modifierDTO.NetAmount = modifierLine.NetAmount;
            modifierDTO.TaxAmount = modifierLine.TAXAmount;
            modifierDTO.DiscountAmount = modifierLine.DiscountAmount;
            modifierDTO.ExternalIdRO = modifierLine.ExternalIdRO;
            modifierDTO.ExternalLineNumberRO = modifierLine.ExternalLineNumberRO;
            modifierDTO.KitchenStatusRO = modifierLine.KitchenStatusRO;
            modifierDTO.KitchenStatusCodeRO = modifierLine.KitchenStatusCodeRO;

            return modifierDTO;
        }

        /// <summary>
        /// A modifier line counts as an ingredient only when its sub code, group code and deal id
        /// are all null or empty.
        /// </summary>
        private bool GetModifierDTOIsIngredient(DordaVia.Contracts.Data.POS.ModifierLine modLine)
        {
            if (!string.IsNullOrEmpty(modLine.ModifierSubCode))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(modLine.ModifierGroupCode))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(modLine.DealId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the merge key and DTO id. An ingredient uses its ItemId, a deal modifier uses
        /// "DealId|DealLineCode|DealModifierLineCode" such as "D1|10|20", and any other modifier
        /// uses "ModifierGroupCode|ModifierSubCode" such as "G|S". These are the three- and
        /// two-part forms that SplitModifierId takes apart on the outbound path.
        /// </summary>
        private string GetModifierDTOId(DordaVia.Contracts.Data.POS.ModifierLine modLine)
        {
            if (GetModifierDTOIsIngredient(modLine))
            {
                return modLine.ItemId;
            }
            else if (!string.IsNullOrEmpty(modLine.DealId))
            {
                return modLine.DealId + "|" + modLine.DealLineCode + "|" + modLine.DealModifierLineCode;
            }
            else
            {
                return modLine.ModifierGroupCode + "|" + modLine.ModifierSubCode;
            }
        }

        private TextModifierDTO GetTextModifierDTO(DordaVia.Contracts.Data.POS.TextModifierLine textModifierLine)
        {
            TextModifierDTO textModifierDTO = new TextModifierDTO();

            textModifierDTO.Id = GetTextModifierDTOId(textModifierLine);

            textModifierDTO.Description = textModifierLine.Description;
            textModifierDTO.Qty = textModifierLine.Quantity;
            textModifierDTO.IsFreeText = textModifierLine.IsFreeText;
            textModifierDTO.ExternalIdRO = textModifierLine.ExternalIdRO;
            textModifierDTO.ExternalLineNumberRO = textModifierLine.ExternalLineNumberRO;
            textModifierDTO.KitchenStatusRO = textModifierLine.KitchenStatusRO;
            textModifierDTO.KitchenStatusCodeRO = textModifierLine.KitchenStatusCodeRO;

            return textModifierDTO;
        }

        /// <summary>
        /// Text modifier ids always use the two-part group and sub code form, so a text with both
        /// codes empty gets the id "|".
        /// </summary>
        private string GetTextModifierDTOId(DordaVia.Contracts.Data.POS.TextModifierLine tmLine)
        {
            return tmLine.ModifierGroupCode + "|" + tmLine.ModifierSubCode;
        }

        /// <summary>
        /// Converts a server deal line into a DTO with id "DealId|DealLineId". Its items are merged
        /// by GetDealLineItemDTOId and its modifiers by MergeModifierLines before conversion.
        /// </summary>
        private DealLineDTO GetDealLineDTO(DordaVia.Contracts.Data.POS.DealLine dealLine)
        {
            DealLineDTO dto = new DealLineDTO();
            dto.Id = GetDealLineDTOId(dealLine);

            MergeDealLineItems(dealLine.DealLineItems, dealLine).ForEach(x => dto.DealLineItemDTOs.Add(GetDealLineItemDTO(x, dealLine)));
            MergeModifierLines(dealLine.ModifierLines).ForEach(x => dto.DealModifierDTOs.Add(GetModifierDTO(x)));

            return dto;
        }

        private string GetDealLineDTOId(DordaVia.Contracts.Data.POS.DealLine dealLine)
        {
            return dealLine.DealId + "|" + dealLine.DealLineId;
        }

        /// <summary>
        /// Converts one deal line item. Its own modifier and text modifier lines are converted one
        /// by one, without merging and without filtering voided entries.
        /// </summary>
        private DealLineItemDTO GetDealLineItemDTO(DordaVia.Contracts.Data.POS.DealLineItem dlItem, DordaVia.Contracts.Data.POS.DealLine dl)
        {
            DealLineItemDTO dto = new DealLineItemDTO();

            dto.Id = GetDealLineItemDTOId(dlItem, dl);
            dto.ItemId = dlItem.Id;
            dto.PriceAdjustment = dlItem.PriceAdjustment;
            dto.ExternalIdRO = dlItem.ExternalIdRO;
            dto.ExternalLineNoRO = dlItem.ExternalLineNumberRO;
            dto.KitchenStatusRO = dlItem.KitchenStatusRO;
            dto.KitchenStatusCodeRO = dlItem.KitchenStatusCodeRO;

            dto.Description = dlItem.Description;

            dto.Qty = dlItem.Quantity;
            dto.Price = dlItem.Price;
            dto.NetPrice = dlItem.NetPrice;
            dto.NetAmount = dlItem.NetAmount;
            dto.TaxAmount = dlItem.TAXAmount;
            dto.DiscountAmount = dlItem.DiscountAmount;

            dlItem.ModifierLines.ForEach(x => dto.ModifierDTOs.Add(GetModifierDTO(x)));
            dlItem.TextModifierLines.ForEach(x => dto.TextModifierDTOs.Add(GetTextModifierDTO(x)));

            return dto;
        }

        /// <summary>
        /// A deal line with several items gives each item the id "DealId|DealLineId|DealModLine",
        /// such as "D1|10|3"; a lone item keeps its own Id.
        /// </summary>
        private string GetDealLineItemDTOId(DordaVia.Contracts.Data.POS.DealLineItem dlItem, DordaVia.Contracts.Data.POS.DealLine dl)
        {
            if(dl.DealLineItems.Count() > 1)
            {
                return dl.DealId + "|" + dl.DealLineId + "|"  + dlItem.DealModLine;
            }

            return dlItem.Id;
        }

        /// <summary>
        /// Outbound: builds one contract deal line per domain deal line, each through the DealLine
        /// overload of GetDealLineDTO.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.DealLine> GetDealLineDTOs(Deal deal)
        {
            List<DordaVia.Contracts.Data.POS.DealLine> dtos = new List<DordaVia.Contracts.Data.POS.DealLine>();

            foreach (DealLine dealLine in deal.DealLines)
            {
                dtos.Add(GetDealLineDTO(dealLine));
            }

            return dtos;
        }

        /// <summary>
        /// Same for an UnknownHospItem, reading its UnknownDealLines.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.DealLine> GetDealLineDTOs(UnknownHospItem unknownHospItem)
        {
            List<DordaVia.Contracts.Data.POS.DealLine> dtos = new List<DordaVia.Contracts.Data.POS.DealLine>();

            foreach (UnknownDealLine dealLine in unknownHospItem.UnknownDealLines)
            {
                dtos.Add(GetDealLineDTO(dealLine));
            }

            return dtos;
        }

        /// <summary>
        /// Every item of the deal line is sent, the selected one with quantity 1 and the rest with
        /// 0, together with the deal line's modifiers. Deal id and deal line id come from splitting
        /// the line's own id.
        /// </summary>
        private DordaVia.Contracts.Data.POS.DealLine GetDealLineDTO(DealLine dl)
        {
            DordaVia.Contracts.Data.POS.DealLine returnDealLine = new DordaVia.Contracts.Data.POS.DealLine();

            foreach (DealLineItem item in dl.DealLineItems)
            {
                returnDealLine.DealLineItems.Add(GetDealLineItemDTO(item, (dl.SelectedId == item.Id)));
            }

            returnDealLine.ModifierLines = GetModifierDTOs(dl);
            string dealId = String.Empty;
            string dealLineId = String.Empty;

            GetDealLineDTODealIdAndDealLineId(dl.Id, out dealId, out dealLineId);
            returnDealLine.DealId = dealId;
            returnDealLine.DealLineId = dealLineId;

            return returnDealLine;
        }

        /// <summary>
        /// Unknown deal line items keep their stored quantity instead of following the
        /// selected-item rule.
        /// </summary>
        private DordaVia.Contracts.Data.POS.DealLine GetDealLineDTO(UnknownDealLine udl)
        {
            DordaVia.Contracts.Data.POS.DealLine returnDealLine = new DordaVia.Contracts.Data.POS.DealLine();

            foreach(UnknownDealLineItem item in udl.UnknownDealLineItems)
            {
                returnDealLine.DealLineItems.Add(GetDealLineItemDTO(item));
            }

            returnDealLine.ModifierLines = GetModifierDTOs(udl);
            string dealId = String.Empty;
            string dealLineId = String.Empty;

            GetDealLineDTODealIdAndDealLineId(udl.Id, out dealId, out dealLineId);
            returnDealLine.DealId = dealId;
            returnDealLine.DealLineId = dealLineId;

            return returnDealLine;
        }

        /// <summary>
        /// Splits "DealId|DealLineId" at '|': "D1|10" gives "D1" and "10", and any further parts
        /// are ignored. An id without '|' throws IndexOutOfRangeException when the second part is
        /// read.
        /// </summary>
        private void GetDealLineDTODealIdAndDealLineId(string dealLineId, out string dtoDealId, out string dtoDealLineId)
        {
            dtoDealId = dealLineId.Split('|')[0];
            dtoDealLineId = dealLineId.Split('|')[1];
        }

        /// <summary>
        /// DealModLine comes from the third '|' segment of the domain item id, while Id is the id
        /// of the hospitality item behind the deal line item.
        /// </summary>
        private DordaVia.Contracts.Data.POS.DealLineItem GetDealLineItemDTO(DealLineItem dlItem, bool isSelected)
        {
            DordaVia.Contracts.Data.POS.DealLineItem returnItem = new DordaVia.Contracts.Data.POS.DealLineItem();

            returnItem.DealModLine = GetDealLineItemDTODealModLineId(dlItem.Id);
            returnItem.Id = dlItem.DealLineHospItem.Id;
            returnItem.Description = dlItem.Description;
            returnItem.PriceAdjustment = dlItem.PriceAdjustment;
            returnItem.ExternalIdRO = dlItem.ExternalIdRO;
            returnItem.ExternalLineNumberRO = dlItem.ExternalLineNoRO;
            returnItem.KitchenStatusRO = dlItem.KitchenStatusRO;

            if (isSelected)
            {
                returnItem.Quantity = 1;
            }
            else
            {
                returnItem.Quantity = 0;
            }

            returnItem.ModifierLines = GetModifierDTOs(dlItem.DealLineHospItem);
            returnItem.TextModifierLines = GetTextModifierDTOs(dlItem.DealLineHospItem);

            return returnItem;
        }

        private DordaVia.Contracts.Data.POS.DealLineItem GetDealLineItemDTO(UnknownDealLineItem udli)
        {
            return new DordaVia.Contracts.Data.POS.DealLineItem
            {
                DealModLine = GetDealLineItemDTODealModLineId(udli.Id),
                Id = udli.ItemId,
                Description = udli.Description,
                PriceAdjustment = udli.PriceAdjustment,
                ExternalIdRO = udli.ExternalIdRO,
                ExternalLineNumberRO = udli.ExternalLineNoRO,
                KitchenStatusRO = udli.KitchenStatusRO,
                Quantity = udli.Quantity,
                ModifierLines = GetModifierDTOs(udli),
                TextModifierLines = GetTextModifierDTOs(udli)
            };
        }

        /// <summary>
        /// Returns the third '|'-separated segment, so "A|B|C|D" gives "C". An id with no '|' or
        /// with fewer than three segments, such as "A|B", gives an empty string.
        /// </summary>
        private string GetDealLineItemDTODealModLineId(string dealLineItemId)
        {
            /* DealId |DealLineCode| dealLine_ItemID | DealModCode*/
            if (!dealLineItemId.Contains("|"))
            {
                return string.Empty;
            }

            var splittedId = dealLineItemId.Split('|');

            if (splittedId.Length < 3)
            {
                return string.Empty;
            }

            return splittedId[2];
        }

        /// <summary>
        /// Dispatches on the runtime type. A Deal, whose modifiers go out with its deal lines, and
        /// any hospitality type not listed both yield an empty list.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.ModifierLine> GetModifierDTOs(HospItem hospItem)
        {
            if (hospItem is Product)
            {
                return GetModifierDTOs(hospItem as Product);
            }
            else if (hospItem is Recipe)
            {
                return GetModifierDTOs(hospItem as Recipe);
            }
            else if (hospItem is Deal)
            {
                return new List<DordaVia.Contracts.Data.POS.ModifierLine>();
            }
            else if (hospItem is UnknownHospItem)
            {
                return GetModifierDTOs(hospItem as UnknownHospItem);
            }
            else
            {
                return new List<DordaVia.Contracts.Data.POS.ModifierLine>();
            }
        }

        /// <summary>
        /// Collects every product modifier across the product's groups, then its unknown modifiers,
        /// keeping only those that ShouldSendToBO accepts.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.ModifierLine> GetModifierDTOs(Product product)
        {
            List<DordaVia.Contracts.Data.POS.ModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.ModifierLine>();


            foreach (ProductModifierGroup prodModGroup in product.ProductModifierGroups)
            {
                foreach (ProductModifier prodMod in prodModGroup.ProductModifiers)
                {
                    if (ShouldSendToBO(prodMod))
                    {
                        dtos.Add(GetModifierLineDTO(prodMod));
                    }
                }
            }

            foreach (UnknownModifier unknownMod in product.UnknownModifiers)
            {
                if (ShouldSendToBO(unknownMod))
                {
                    dtos.Add(GetModifierLineDTO(unknownMod));
                }
            }

            return dtos;
        }

        /// <summary>
        /// Collects ingredients first, then the product modifiers of each recipe line, then the
        /// unknown modifiers, each filtered by its ShouldSendToBO overload.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.ModifierLine> GetModifierDTOs(Recipe recipe)
        {
            List<DordaVia.Contracts.Data.POS.ModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.ModifierLine>();

            foreach (Ingredient ingredient in recipe.Ingredients)
            {
                if (ShouldSendToBO(ingredient))
                {
                    dtos.Add(GetModifierLineDTO(ingredient));
                }
            }

            foreach (RecipeLine recipeLine in recipe.RecipeLines)
            {
                foreach (ProductModifierGroup prodModGroup in recipeLine.ProductModifierGroups)
                {
                    foreach (ProductModifier prodMod in prodModGroup.ProductModifiers)
                    {
                        if (ShouldSendToBO(prodMod))
                        {
                            dtos.Add(GetModifierLineDTO(prodMod));
                        }
                    }
                }
            }

            foreach (UnknownModifier unknownMod in recipe.UnknownModifiers)
            {
                if (ShouldSendToBO(unknownMod))
                {
                    dtos.Add(GetModifierLineDTO(unknownMod));
                }
            }

            return dtos;
        }

        /// <summary>
        /// Collects the deal line's deal modifiers across groups, then its unknown deal modifiers,
        /// filtered the same way.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.ModifierLine> GetModifierDTOs(DealLine dealLine)
        {
            List<DordaVia.Contracts.Data.POS.ModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.ModifierLine>();

            foreach (DealModifierGroup dealModGroup in dealLine.DealModifierGroups)
            {
                foreach (DealModifier dealMod in dealModGroup.DealModifiers)
                {
                    if (ShouldSendToBO(dealMod))
                    {
                        dtos.Add(GetModifierLineDTO(dealMod));
                    }
                }
            }

            foreach (UnknownModifier unknownMod in dealLine.UnknownDealModifiers)
            {
                if (ShouldSendToBO(unknownMod))
                {
                    dtos.Add(GetModifierLineDTO(unknownMod));
                }
            }

            return dtos;
        }

        /// <summary>
        /// This overload and the two unknown overloads below each read a single unknown modifier
        /// collection through ShouldSendToBO.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.ModifierLine> GetModifierDTOs(UnknownDealLine udl)
        {
            List<DordaVia.Contracts.Data.POS.ModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.ModifierLine>();

            foreach(UnknownModifier unknownMod in udl.UnknownDealModifiers)
            {
                if(ShouldSendToBO(unknownMod))
                {
                    dtos.Add(GetModifierLineDTO(unknownMod));
                }
            }

            return dtos;
        }

        private List<DordaVia.Contracts.Data.POS.ModifierLine> GetModifierDTOs(UnknownDealLineItem udli)
        {
            List<DordaVia.Contracts.Data.POS.ModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.ModifierLine>();

            foreach(UnknownModifier unknownMod in udli.UnknownModifiers)
            {
                if(ShouldSendToBO(unknownMod))
                {
                    dtos.Add(GetModifierLineDTO(unknownMod));
                }
            }

            return dtos;
        }

        private List<DordaVia.Contracts.Data.POS.ModifierLine> GetModifierDTOs(UnknownHospItem unknownHospItem)
        {
            List<DordaVia.Contracts.Data.POS.ModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.ModifierLine>();

            foreach (UnknownModifier unknownMod in unknownHospItem.UnknownModifiers)
            {
                if (ShouldSendToBO(unknownMod))
                {
                    dtos.Add(GetModifierLineDTO(unknownMod));
                }
            }

            return dtos;
        }

        /// <summary>
        /// An ingredient line carries item, quantity, description and the RO fields, and leaves the
        /// deal and modifier code fields unassigned.
        /// </summary>
        private DordaVia.Contracts.Data.POS.ModifierLine GetModifierLineDTO(Ingredient ingredient)
        {
            return new DordaVia.Contracts.Data.POS.ModifierLine
            {
                ItemId = ingredient.Item.Id,
                Quantity = ingredient.Qty,
                Description = ingredient.Item.Description,
                ExternalIdRO = ingredient.ExternalIdRO,
                ExternalLineNumberRO = ingredient.ExternalLineNumberRO,
                KitchenStatusRO = ingredient.KitchenStatusRO
            };
        }

        /// <summary>
        /// Only the group and sub codes of a product modifier's id are kept: "G|S" gives
        /// ModifierGroupCode G and ModifierSubCode S, while a three-part id leaves both empty.
        /// </summary>
        private DordaVia.Contracts.Data.POS.ModifierLine GetModifierLineDTO(ProductModifier prodMod)
        {
            DordaVia.Contracts.Data.POS.ModifierLine mod = new DordaVia.Contracts.Data.POS.ModifierLine
            {
                ItemId = prodMod.Item.Id,
                Quantity = prodMod.Qty,
                Price = prodMod.Price,
                Description = prodMod.Item.Description
            };

            string dealId = string.Empty;
            string dealLineCode = string.Empty;
            string dealModifierLineCode = string.Empty;
            string modifierGroupCode = string.Empty;
            string modifierSubCode = string.Empty;
            SplitModifierId(prodMod.Id, out dealId, out dealLineCode, out dealModifierLineCode, out modifierGroupCode, out modifierSubCode);

            mod.ModifierGroupCode = modifierGroupCode;
            mod.ModifierSubCode = modifierSubCode;
            mod.ExternalIdRO = prodMod.ExternalIdRO;
            mod.ExternalLineNumberRO = prodMod.ExternalLineNumberRO;
            mod.KitchenStatusRO = prodMod.KitchenStatusRO;

            return mod;
        }

        /// <summary>
        /// A deal modifier keeps only the deal parts of its id: "D1|10|20" gives DealId D1,
        /// DealLineCode 10 and DealModifierLineCode 20, while a two-part id leaves all three empty.
        /// </summary>
        private DordaVia.Contracts.Data.POS.ModifierLine GetModifierLineDTO(DealModifier dealMod)
        {
            DordaVia.Contracts.Data.POS.ModifierLine mod = new DordaVia.Contracts.Data.POS.ModifierLine
            {
                ItemId = dealMod.Item.Id,
                Quantity = dealMod.Qty,
                Price = dealMod.Price,
                Description = dealMod.Item.Description,
                ExternalIdRO = dealMod.ExternalIdRO,
                ExternalLineNumberRO = dealMod.ExternalLineNumberRO,
                KitchenStatusRO = dealMod.KitchenStatusRO
            };

            string dealId = string.Empty;
            string dealLineCode = string.Empty;
            string dealModifierLineCode = string.Empty;
            string modifierGroupCode = string.Empty;
            string modifierSubCode = string.Empty;
            SplitModifierId(dealMod.Id, out dealId, out dealLineCode, out dealModifierLineCode, out modifierGroupCode, out modifierSubCode);

            mod.DealId = dealId;
            mod.DealLineCode = dealLineCode;
            mod.DealModifierLineCode = dealModifierLineCode;

            return mod;
        }

        /// <summary>
        /// An unknown modifier keeps every part that SplitModifierId returns, so either the deal
        /// fields or the group fields are filled, depending on how many parts its id has.
        /// </summary>
        private DordaVia.Contracts.Data.POS.ModifierLine GetModifierLineDTO(UnknownModifier unknownModifier)
        {
            DordaVia.Contracts.Data.POS.ModifierLine mod = new DordaVia.Contracts.Data.POS.ModifierLine
            {
                ItemId = unknownModifier.ItemId,
                Quantity = unknownModifier.Qty,
                Price = unknownModifier.Price,
                Description = unknownModifier.Description,
                ExternalIdRO = unknownModifier.ExternalIdRO,
                ExternalLineNumberRO = unknownModifier.ExternalLineNumberRO,
                KitchenStatusRO = unknownModifier.KitchenStatusRO
            };

            string dealId = string.Empty;
            string dealLineCode = string.Empty;
            string dealModifierLineCode = string.Empty;
            string modifierGroupCode = string.Empty;
            string modifierSubCode = string.Empty;
            SplitModifierId(unknownModifier.Id, out dealId, out dealLineCode, out dealModifierLineCode, out modifierGroupCode, out modifierSubCode);

            mod.DealId = dealId;
            mod.DealLineCode = dealLineCode;
            mod.DealModifierLineCode = dealModifierLineCode;
            mod.ModifierGroupCode = modifierGroupCode;
            mod.ModifierSubCode = modifierSubCode;

            return mod;
        }

        /// <summary>
        /// Three '|' parts are read as deal id, deal line code and deal modifier line code, and two
        /// parts as group code and sub code. Any other count, including an id without '|', leaves
        /// all five outputs empty.
        /// </summary>
        private void SplitModifierId(string id, out string dealId, out string dealLineCode, out string dealModifierLineCode, out string modifierGroupCode, out string modifierSubCode)
        {
            var splittedId = id.Split('|');
            if (splittedId.Length == 3)
            {
                dealId = splittedId[0];
                dealLineCode = splittedId[1];
                dealModifierLineCode = splittedId[2];
                modifierGroupCode = string.Empty;
                modifierSubCode = string.Empty;
            }
            else if (splittedId.Length == 2)
            {
                modifierGroupCode = splittedId[0];
                modifierSubCode = splittedId[1];
                dealId = string.Empty;
                dealLineCode = string.Empty;
                dealModifierLineCode = string.Empty;
            }
            else
            {
                //unexpected
                dealId = string.Empty;
                dealLineCode = string.Empty;
                dealModifierLineCode = string.Empty;
                modifierGroupCode = string.Empty;
                modifierSubCode = string.Empty;
            }
        }

        /// <summary>
        /// Same dispatch as GetModifierDTOs(HospItem), for text modifiers.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.TextModifierLine> GetTextModifierDTOs(HospItem hospItem)
        {
            if (hospItem is Product)
            {
                return GetTextModifierDTOs(hospItem as Product);
            }
            else if (hospItem is Recipe)
            {
                return GetTextModifierDTOs(hospItem as Recipe);
            }
            else if (hospItem is Deal)
            {
                return new List<DordaVia.Contracts.Data.POS.TextModifierLine>();
            }
            else if (hospItem is UnknownHospItem)
            {
                return GetTextModifierDTOs(hospItem as UnknownHospItem);
            }
            else
            {
                return new List<DordaVia.Contracts.Data.POS.TextModifierLine>();
            }
        }

        /// <summary>
        /// Collects text modifiers across every group, then unknown text modifiers, filtered by
        /// ShouldSendToBO.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.TextModifierLine> GetTextModifierDTOs(Product product)
        {
            List<DordaVia.Contracts.Data.POS.TextModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.TextModifierLine>();

            foreach (ProductModifierGroup prodModGroup in product.ProductModifierGroups)
            {
                foreach (TextModifier textMod in prodModGroup.TextModifiers)
                {
                    if (ShouldSendToBO(textMod))
                    {
                        dtos.Add(GetTextModifierLineDTO(textMod));
                    }
                }
            }

            foreach (UnknownTextModifier unknownTextMod in product.UnknownTextModifiers)
            {
                if (ShouldSendToBO(unknownTextMod))
                {
                    dtos.Add(GetTextModifierLineDTO(unknownTextMod));
                }
            }

            return dtos;
        }

        /// <summary>
        /// Recipes send text modifiers from their recipe lines and their unknown text modifiers;
        /// unlike the modifier path, there is no ingredient step.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.TextModifierLine> GetTextModifierDTOs(Recipe recipe)
        {
            List<DordaVia.Contracts.Data.POS.TextModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.TextModifierLine>();

            foreach (RecipeLine recipeLine in recipe.RecipeLines)
            {
                foreach (ProductModifierGroup prodModGroup in recipeLine.ProductModifierGroups)
                {
                    foreach (TextModifier textMod in prodModGroup.TextModifiers)
                    {
                        if (ShouldSendToBO(textMod))
                        {
                            dtos.Add(GetTextModifierLineDTO(textMod));
                        }
                    }
                }
            }

            foreach (UnknownTextModifier unknownTextMod in recipe.UnknownTextModifiers)
            {
                if (ShouldSendToBO(unknownTextMod))
                {
                    dtos.Add(GetTextModifierLineDTO(unknownTextMod));
                }
            }

            return dtos;
        }

        private List<DordaVia.Contracts.Data.POS.TextModifierLine> GetTextModifierDTOs(UnknownDealLineItem udli)
        {
            List<DordaVia.Contracts.Data.POS.TextModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.TextModifierLine>();

            foreach (UnknownTextModifier unknownTextMod in udli.UnknownTextModifiers)
            {
                if (ShouldSendToBO(unknownTextMod))
                {
                    dtos.Add(GetTextModifierLineDTO(unknownTextMod));
                }
            }

            return dtos;
        }

        private List<DordaVia.Contracts.Data.POS.TextModifierLine> GetTextModifierDTOs(UnknownHospItem unknownHospItem)
        {
            List<DordaVia.Contracts.Data.POS.TextModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.TextModifierLine>();

            foreach (UnknownTextModifier unknownTextMod in unknownHospItem.UnknownTextModifiers)
            {
                if (ShouldSendToBO(unknownTextMod))
                {
                    dtos.Add(GetTextModifierLineDTO(unknownTextMod));
                }
            }

            return dtos;
        }

        /// <summary>
        /// Text modifiers are never free text, and they keep only the group and sub code parts of
        /// their id.
        /// </summary>
        private DordaVia.Contracts.Data.POS.TextModifierLine GetTextModifierLineDTO(TextModifier textMod)
        {
            DordaVia.Contracts.Data.POS.TextModifierLine text = new DordaVia.Contracts.Data.POS.TextModifierLine
            {
                Description = textMod.Description,
                Quantity = textMod.Qty,
                IsFreeText = false
            };

            string dealId = string.Empty;
            string dealLineCode = string.Empty;
            string dealModifierLineCode = string.Empty;
            string modifierGroupCode = string.Empty;
            string modifierSubCode = string.Empty;
            SplitModifierId(textMod.Id, out dealId, out dealLineCode, out dealModifierLineCode, out modifierGroupCode, out modifierSubCode);

            text.ModifierGroupCode = modifierGroupCode;
            text.ModifierSubCode = modifierSubCode;
            text.ExternalIdRO = textMod.ExternalIdRO;
            text.ExternalLineNumberRO = textMod.ExternalLineNumberRO;
            text.KitchenStatusRO = textMod.KitchenStatusRO;

            return text;
        }

        private DordaVia.Contracts.Data.POS.TextModifierLine GetTextModifierLineDTO(UnknownTextModifier unknownTextMod)
        {
            DordaVia.Contracts.Data.POS.TextModifierLine text = new DordaVia.Contracts.Data.POS.TextModifierLine
            {
                Description = unknownTextMod.Description,
                Quantity = unknownTextMod.Qty,
                IsFreeText = false
            };

            string dealId = string.Empty;
            string dealLineCode = string.Empty;
            string dealModifierLineCode = string.Empty;
            string modifierGroupCode = string.Empty;
            string modifierSubCode = string.Empty;
            SplitModifierId(unknownTextMod.Id, out dealId, out dealLineCode, out dealModifierLineCode, out modifierGroupCode, out modifierSubCode);

            text.ModifierGroupCode = modifierGroupCode;
            text.ModifierSubCode = modifierSubCode;
            text.ExternalIdRO = unknownTextMod.ExternalIdRO;
            text.ExternalLineNumberRO = unknownTextMod.ExternalLineNumberRO;
            text.KitchenStatusRO = unknownTextMod.KitchenStatusRO;

            return text;
        }

        /// <summary>
        /// Every free text is sent; no ShouldSendToBO filter is applied.
        /// </summary>
        private List<DordaVia.Contracts.Data.POS.TextModifierLine> GetFreeTextDTOs(List<MelriVik.Mobile.POS.Core.Domain.Hospitality.HospStandardText> texts)
        {
            List<DordaVia.Contracts.Data.POS.TextModifierLine> dtos = new List<DordaVia.Contracts.Data.POS.TextModifierLine>();

            foreach (MelriVik.Mobile.POS.Core.Domain.Hospitality.HospStandardText text in texts)
            {
                dtos.Add(GetFreeTextDTO(text));
            }

            return dtos;
        }

        /// <summary>
        /// Selected becomes quantity 1 and unselected becomes 0, with empty codes and IsFreeText
        /// set to true.
        /// </summary>
        private DordaVia.Contracts.Data.POS.TextModifierLine GetFreeTextDTO(MelriVik.Mobile.POS.Core.Domain.Hospitality.HospStandardText text)
        {
            return new DordaVia.Contracts.Data.POS.TextModifierLine
            {
                Description = text.Description,
                Quantity = (text.Selected) ? 1M : 0M,
                IsFreeText = true,
                ModifierGroupCode = string.Empty,
                ModifierSubCode = string.Empty,
                ExternalIdRO = text.ExternalIdRO,
                ExternalLineNumberRO = text.ExternalLineNumberRO,
                KitchenStatusRO = text.KitchenStatusRO
            };
        }

        /// <summary>
        /// Decides whether a modifier goes to the server. It is sent when the override switch is
        /// on; when ExternalIdRO or ExternalLineNumberRO holds anything but empty or "0"; when the
        /// modifier is active or has a nonzero quantity; or when it is an UnknownModifier or
        /// UnknownTextModifier. An inactive modifier with quantity 0 and no external ids is left
        /// out.
        /// </summary>
        private bool ShouldSendToBO(Modifier modifier)
        {
            if (OVERRIDE_SHOULD_SEND_CHECK_ALWAYS_SEND)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(modifier.ExternalIdRO) && modifier.ExternalIdRO != "0")
            {
                return true;
            }

            if (!string.IsNullOrEmpty(modifier.ExternalLineNumberRO) && modifier.ExternalLineNumberRO != "0")
            {
                return true;
            }

            if (modifier.Active)
            {
                return true;
            }

            if (modifier.Qty != 0.0M)
            {
                return true;
            }

            if (modifier is UnknownModifier)
            {
                return true;
            }

            if (modifier is UnknownTextModifier)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An ingredient is sent when an external id or line number is set to anything but "0",
        /// when its quantity was changed, or when its quantity is nonzero. An ingredient set to
        /// quantity 0 is therefore still sent once QuantityChanged is true.
        /// </summary>
        private bool ShouldSendToBO(Ingredient ingredient)
        {
            if (OVERRIDE_SHOULD_SEND_CHECK_ALWAYS_SEND)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(ingredient.ExternalIdRO) && ingredient.ExternalIdRO != "0")
            {
                return true;
            }

            if (!string.IsNullOrEmpty(ingredient.ExternalLineNumberRO) && ingredient.ExternalLineNumberRO != "0")
            {
                return true;
            }

            if (ingredient.QuantityChanged)
            {
                return true;
            }

            if (ingredient.Qty != 0.0M)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Request helpers
        /// <summary>
        /// Both flags set, or neither, asks for Any; exactly one flag set asks for only that kind.
        /// specificReceiptNumberToGet is passed through unchanged, including its empty default.
        /// </summary>
        public TransactionsGetLatestRequest GetGetLatestTransactionsRequestDTO(string storeId, string terminalId, int numberOfTransactionsToGet, bool getMobileTransactions, bool getStationaryTransactions, string specificReceiptNumberToGet = "")
        {

            var request = new TransactionsGetLatestRequest();

            request.NumberOfTransactionsToGet = numberOfTransactionsToGet;
            request.ReceiptNumber = specificReceiptNumberToGet;
            request.StoreId = storeId;
            request.TerminalId = terminalId;

            // The & on two bools evaluates both operands but gives the same result as &&.
            if (getMobileTransactions & getStationaryTransactions)
            {
                request.TransType = TransactionsGetLatestRequest.TransactionType.Any;
            }
            else if (getMobileTransactions)
            {
                request.TransType = TransactionsGetLatestRequest.TransactionType.MobilePosOnly;
            }
            else if (getStationaryTransactions)
            {
                request.TransType = TransactionsGetLatestRequest.TransactionType.ThinClientOnly;
            }
            else
            {
                request.TransType = TransactionsGetLatestRequest.TransactionType.Any;
            }

            return request;
        }

        /// <summary>
        /// Creates one split line per sale line, each tying the line number and external id to its
        /// seat as GuestId. orderId is sent as ReceiptNumber and seatToPayId as the request's
        /// GuestId.
        /// </summary>
        public TransactionSplit GetHospTransSplitRequestDTO(HospTransaction transaction, string orderId, string seatToPayId)
        {
            var request = new TransactionSplit();

            request.Id = transaction.Id;
            request.ReceiptNumber = orderId;
            request.GuestId = seatToPayId;
            request.TransactionSplitLines = new List<TransactionSplitLine>();

            foreach (SaleLine saleLine in transaction.SaleLines)
            {
                TransactionSplitLine detail = new TransactionSplitLine();

                detail.ExternalLineNumberRO = saleLine.ExternalIdRO;
                detail.LineNumber = saleLine.LineNumber;
                detail.GuestId = saleLine.SeatId.ToString();

                request.TransactionSplitLines.Add(detail);
            }

            return request;
        }

        /// <summary>
        /// Builds a print request for one tender. Both copy flags or neither select AllCopies, and
        /// exactly one flag selects that copy. Cash tenders print as an approved Sale, while card
        /// tenders take status, type, verification method and receipt info from their CardPayment.
        /// </summary>
        public PrintTenderRequest GetPrintTenderRequestDTO(TenderLine tenderLine, bool printAsCopy, bool printCustomerPaymentReceiptCopy, bool printMerchantPaymentReceiptCopy)
        {
            PrintTenderRequest request = new PrintTenderRequest();

            request.TerminalId = tenderLine.Payment.TerminalId;
            request.StoreId = tenderLine.Payment.StoreId;
            request.StaffId = tenderLine.Payment.StaffId;

            request.PrintMethod = PrintMethod.Sent;
            request.PrintAsCopy = printAsCopy;

            if (printCustomerPaymentReceiptCopy & printMerchantPaymentReceiptCopy)
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.AllCopies;
            }
            else if (!printCustomerPaymentReceiptCopy && !printMerchantPaymentReceiptCopy)
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.AllCopies;
            }
            else if (printCustomerPaymentReceiptCopy)
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.CustomerCopy;
            }
            else if (printMerchantPaymentReceiptCopy)
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.MerchantCopy;
            }
            else
            {
                request.PrintPaymentReceiptCode = PrintPaymentReceiptCode.AllCopies;
            }

            DordaVia.Contracts.Data.POS.TenderLine requestTenderLine = new DordaVia.Contracts.Data.POS.TenderLine();

            requestTenderLine.Id = tenderLine.LineNumber.ToString();
            // The currency here is the payment amount's own currency, whereas the outbound
            // BuildTransaction uses the store currency for plain payments.
            requestTenderLine.CurrencyCode = tenderLine.Payment.Amount.Currency.Id;
            requestTenderLine.Amount = tenderLine.Payment.Amount.Value;

            if (tenderLine.Voided)
            {
                requestTenderLine.EntryStatus = EntryStatus.Voided;
            }
            else
            {
                requestTenderLine.EntryStatus = EntryStatus.Valid;
            }

            if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Cash)
            {
                requestTenderLine.TenderTypeId = tenderLine.Payment.TenderType.Id;
                request.PrintTenderStatus = PrintTenderStatus.Approved;
                request.TransactionType = TenderTransactionType.Sale;
            }
            else if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Card)
            {
                requestTenderLine.TenderTypeId = tenderLine.Payment.TenderType.Id;

                CardPayment cardPayment = tenderLine.Payment as CardPayment;

                requestTenderLine.EFTAuthCode = cardPayment.AuthenticationCode;
                requestTenderLine.EFTCardNumber = cardPayment.CardNumber;
                requestTenderLine.EFTCardName = cardPayment.CardType;
                requestTenderLine.EFTMessage = cardPayment.EFTMessage;
                requestTenderLine.EFTTransactionId = cardPayment.EFTTransactionId;

                switch (cardPayment.AuthorizationStatus)
                {
                    case AuthorizationStatus.Approved:
                        request.PrintTenderStatus = PrintTenderStatus.Approved;
                        break;
                    case AuthorizationStatus.Declined:
                        request.PrintTenderStatus = PrintTenderStatus.Declined;
                        break;
                    case AuthorizationStatus.Pending:
                        request.PrintTenderStatus = PrintTenderStatus.Pending;
                        break;
                    // NotSent, Error and any other status all print as NotSent.
                    default:
                        request.PrintTenderStatus = PrintTenderStatus.NotSent;
                        break;
                }

                switch (cardPayment.TransactionType)
                {
                    case PaymentTransactionType.Sale:
                        request.TransactionType = TenderTransactionType.Sale;
                        break;
                    case PaymentTransactionType.Refund:
                        request.TransactionType = TenderTransactionType.Refund;
                        break;
                    case PaymentTransactionType.Void:
                        request.TransactionType = TenderTransactionType.Void;
                        break;
                    default:
                        request.TransactionType = TenderTransactionType.Sale;
                        break;
                }

                switch (cardPayment.EFTVerificationMethod)
                {
                    case CardPayment.VerificationMethod.Unset:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.Unset;
                        break;
                    case CardPayment.VerificationMethod.Chip:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.Chip;
                        break;
                    case CardPayment.VerificationMethod.Contactless:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.Contactless;
                        break;
                    case CardPayment.VerificationMethod.Manual:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.Manual;
                        break;
                    case CardPayment.VerificationMethod.MagStripe:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.MagStripe;
                        break;
                    case CardPayment.VerificationMethod.Online:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.Online;
                        break;
                    case CardPayment.VerificationMethod.Unkown:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.Unkown;
                        break;
                    default:
                        requestTenderLine.EFTVerificationMethod = EFTVerificationMethod.Unkown;
                        break;
                }

                foreach (var key in cardPayment.ReceiptInfo.Keys)
                {
                    requestTenderLine.ReceiptInfo.Add(new DordaVia.Contracts.Data.POS.ReceiptInfo(key,
                        cardPayment.ReceiptInfo[key]));
                }
            }

            request.TenderLine = requestTenderLine;

            return request;
        }

        /// <summary>
        /// The transactionNumber argument is sent in the TransactionId field.
        /// </summary>
        public TransactionGetInfoRequest GetGetTransactionInfoRequestDTO(string storeId, string terminalId, string transactionNumber)
        {
            return new TransactionGetInfoRequest
            {
                StoreId = storeId,
                TerminalId = terminalId,
                TransactionId = transactionNumber
            };
        }

        /// <summary>
        /// Email, Id and PrinterName are sent empty, and each receiptInfo entry becomes one
        /// ReceiptInfo item in key order of the dictionary.
        /// </summary>
        public PrintSettlementRequest GetPrintSettlementRequest(string storeId, string terminalId, string staffId, Dictionary<string, string> receiptInfo)
        {
            var request = new PrintSettlementRequest();

            request.Email = string.Empty;
            request.Id = string.Empty;
            request.PrinterName = string.Empty;
            request.PrintMethod = PrintMethod.Sent;
            request.StaffId = staffId;
            request.StoreId = storeId;
            request.TerminalId = terminalId;


            foreach (var key in receiptInfo.Keys)
            {
                request.ReceiptInfo.Add(new DordaVia.Contracts.Data.POS.ReceiptInfo(key, receiptInfo[key]));
            }

            return request;
        }
        #endregion
    }
}
