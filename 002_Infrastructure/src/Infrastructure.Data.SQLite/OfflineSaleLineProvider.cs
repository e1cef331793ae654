/*
 * Saves the sale lines of a retail transaction to the OFFLINE_TRANSACTIONLINE table and rebuilds
 * them from it. Save flattens one line into an insert statement, storing the item kind as an
 * ItemType integer and missing optional values as empty strings, then passes each automatic
 * discount to OfflineAutomaticDiscountProvider. GetLines reads every row for a transaction through
 * SaleLinePopulator, which reverses that encoding, and then reattaches the automatic discounts by
 * line Id. DeleteLines removes a transaction's rows by TRANSACTIONID.
 */
using System.Collections.Generic;
using System.Data;
using System;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Transactions.Discounts;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;

namespace Infrastructure.Data.SQLite
{
    internal class OfflineSaleLineProvider : DataProvider
    {
        private const string TableName = "OFFLINE_TRANSACTIONLINE";

        public OfflineSaleLineProvider()
        {
        }
        

        /// <summary>
        /// Maps one row to a SaleLine. The columns pair up as Save writes them: NETPRICE holds
        /// UnitPrice and PRICE holds UnitPriceWithTax. Every Money on the line is built from the
        /// row's single CURRENCYCODE.
        /// </summary>
        static SaleLine SaleLinePopulator(IDataReader dr)
        {
            var currencyCode       = ((string) dr["CURRENCYCODE"]);
            var netPrice           = Convert.ToDecimal(dr["NETPRICE"]);
            var unitPrice          = Convert.ToDecimal(dr["PRICE"]);
            var discountAmount     = Convert.ToDecimal(dr["DISCOUNTAMOUNT"]);
            var discAmountWithTax  = Convert.ToDecimal(dr["DISCOUNTAMOUNTWITHTAX"]);
            var discountPrecentage = Convert.ToDecimal(dr["DISCOUNTPERCENT"]);
            var currency = new Currency(currencyCode);
            // Picks the line discount kind by precedence. A nonzero percentage wins:
            // DISCOUNTPERCENT 10 with DISCOUNTAMOUNT 5 gives a Percent discount of 10 with zero
            // amounts. Otherwise any nonzero amount gives an Amount discount. Otherwise the line
            // gets an empty Amount discount with no description, so it always has a LineDiscount
            // object.
            var lineDiscount =  discountPrecentage != 0 ? new LineDiscount(currency, 0, 0, discountPrecentage, (string) dr["DISCOUNTDESCRIPTION"], DiscountEntryType.Percent) 
                                : (discountAmount != 0 || discAmountWithTax != 0 
                                   ? new LineDiscount(currency, discountAmount, discAmountWithTax, 0, (string)dr["DISCOUNTDESCRIPTION"], DiscountEntryType.Amount)
                                   : new LineDiscount(currency, 0, 0, 0, "", DiscountEntryType.Amount)); 
            var saleLine = new SaleLine(
                dr.GetInt32(dr.GetOrdinal("LINENO")),
                new Money(netPrice, currencyCode),
                new Money(unitPrice, currencyCode),
                Convert.ToDecimal(dr["QUANTITY"]),
                lineDiscount, 
                new Money(Convert.ToDecimal(dr["NETAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["NETAMOUNTWITHTAX"]), currencyCode),
                new Money(Convert.ToDecimal(dr["GROSSAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["GROSSAMOUNTWITHTAX"]), currencyCode),
                new Money(Convert.ToDecimal(dr["TAXAMOUNT"]), currencyCode),
                (byte) dr["PRICEOVERRIDDEN"] == 1,
                (byte) dr["ISVOIDED"] == 1,
                new Money(Convert.ToDecimal(dr["AUTOMATICDISCOUNTAMOUNT"]), currencyCode),
                new Money(Convert.ToDecimal(dr["AUTOMATICDISCOUNTAMOUNTWITHTAX"]), currencyCode),
                new Money(discountAmount, currencyCode),
                new Money(discAmountWithTax, currencyCode),
                new TotalDiscount(currency, Convert.ToDecimal(dr["TOTALDISCOUNTAMOUNT"]), Convert.ToDecimal(dr["TOTALDISCOUNTAMOUNTWITHTAX"]), Convert.ToDecimal(dr["TOTALDISCOUNTPERCENTAGE"]), "",
                (DiscountEntryType)dr.GetInt32(dr.GetOrdinal("TOTALDISCOUNTAMOUNTTYPE"))));

            // ITEMTYPE chooses which item class is rebuilt. Deals, recipes and products get back
            // only their number, while retail items also get barcode, variant and tax group.
            var itemType = (ItemType)dr.GetInt32(dr.GetOrdinal("ITEMTYPE"));

            saleLine.Id = (string) dr["ID"];
			if (itemType == ItemType.RetailItem)
			{
                var retailItem = new RetailItem((string)dr["NUMBER"]);
                // A Barcode is always attached, even when the stored id is the empty string that
                // Save writes for a missing barcode.
                retailItem.Barcode = new Barcode();
                retailItem.Barcode.Id = (string)dr["BARCODE"];
                // An empty string is the stored marker for no variant, so SelectedVariant stays
                // unset in that case.
                if ((string)dr["VARIANTCODE"] != "")
                {
                    retailItem.SelectedVariant = new Variant((string)dr["VARIANTCODE"]);
                }
                retailItem.TaxGroupId = (string)dr["TAXPRODUCTCODE"];

                saleLine.Item = retailItem;
            }
            else if (itemType == ItemType.Deal)
            {
                saleLine.Item = new Deal((string)dr["NUMBER"]);
            }
            else if (itemType == ItemType.Recipie)
            {
                saleLine.Item = new Recipe((string)dr["NUMBER"]);
            }
			else if (itemType == ItemType.Product)
			{
                saleLine.Item = new Product((string)dr["NUMBER"]);
            }

			// The same empty-string convention applies to the unit of measure, which Save writes
			// for every item kind.
			if ((string)dr["UOMID"] != "")
			{
                saleLine.Item.UnitOfMeasure = new UnitOfMeasure((string)dr["UOMID"]); 
            }

			saleLine.IsReturnLine = (byte)dr["ISRETURNLINE"] == 1;
			
            return saleLine;
        }


        /// <summary>
        /// Integer codes stored in ITEMTYPE; saved rows depend on these values, so renumbering them
        /// would misread existing lines.
        /// </summary>
        public enum ItemType
        {
            RetailItem = 0,
            Product = 1,
            Recipie = 2,
            Deal = 3
        }

		/// <summary>
		/// Removes every sale line row whose TRANSACTIONID matches.
		/// </summary>
		public void DeleteLines(Connection connection, string transactionID)
        {
            base.DeleteRecord(connection, TableName, "TRANSACTIONID", transactionID);
        }

        /// <summary>
        /// Loads the lines of one transaction, then appends each line's automatic discounts, looked
        /// up by the line's Id and the currency id of its NetAmount.
        /// </summary>
        public List<SaleLine> GetLines(Connection connection, string transactionID)
        {
            // The transaction id is bound as a parameter, and the using block disposes the command
            // once the list has been built.
            using (var cmd = connection.CreateCommand("SELECT * FROM OFFLINE_TRANSACTIONLINE WHERE TRANSACTIONID = @TRANSACTIONID"))
            {
                var param = new Mono.Data.Sqlite.SqliteParameter("@TRANSACTIONID", DbType.String);
                param.Value = transactionID;
                cmd.Parameters.Add(param);

                //Get sales lines
                var saleLines = GetList<SaleLine>(connection, cmd, SaleLinePopulator);

				//Get automatic discounts for each sale line
				OfflineAutomaticDiscountProvider offlineAutomaticDiscountProvider = new OfflineAutomaticDiscountProvider();
				foreach (SaleLine saleLine in saleLines)
				{
					// AddRange appends, so the loaded discounts are added after anything already
					// in the line's list.
					saleLine.AutomaticDiscounts.AddRange(offlineAutomaticDiscountProvider.GetDiscounts(connection, saleLine.Id, saleLine.NetAmount.Currency.Id));
				}

				return saleLines;
            }
        }

        /// <summary>
        /// Builds an insert holding every column that SaleLinePopulator reads, plus TRANSACTIONID
        /// and LINETYPE, saves it, then saves the line's automatic discounts.
        /// </summary>
        public void Save(IConnection connection, RetailTransaction transaction, SaleLine saleLine)
        {
            var statement = new Statement(TableName, Statement.StatementType.Insert);
            statement.AddField("TRANSACTIONID", transaction.Id);
            statement.AddField("ID", saleLine.Id);
			statement.AddField("LINENO", saleLine.LineNumber, DbType.Int64);
			statement.AddField("LINETYPE", 0, DbType.Int64); //Left this in for backward compatibility with old database
			statement.AddField("NUMBER", saleLine.Item.Id);

			// Only retail items carry a barcode, variant and tax group; every other kind writes
			// empty strings to these columns.
			if (saleLine.Item is RetailItem)
			{
                var retailItem = saleLine.Item as RetailItem;
                statement.AddField("ITEMTYPE", (int)ItemType.RetailItem, DbType.Int64);
                statement.AddField("BARCODE", retailItem.Barcode != null ? retailItem.Barcode.Id : "");
                statement.AddField("VARIANTCODE", retailItem.SelectedVariant != null ? retailItem.SelectedVariant.Id : "");
                statement.AddField("TAXPRODUCTCODE", retailItem.TaxGroupId != null ? retailItem.TaxGroupId : "");
            }
			else
			{
                // Any item that is neither a Recipe nor a Deal is stored as Product, so it comes
                // back as a Product when read.
                if(saleLine.Item is Recipe)
				{
                    statement.AddField("ITEMTYPE", (int)ItemType.Recipie, DbType.Int64);
                }
				else if(saleLine.Item is Deal)
				{
                    statement.AddField("ITEMTYPE", (int)ItemType.Deal, DbType.Int64);
                }
				else
				{
                    statement.AddField("ITEMTYPE", (int)ItemType.Product, DbType.Int64);
                }
                statement.AddField("BARCODE", "");
                statement.AddField("VARIANTCODE", "");
                statement.AddField("TAXPRODUCTCODE", "");
            }

            // The currency code comes from the store of the transaction's terminal, not from the
            // line's own amounts, and the populator applies it to every amount on the line.
            statement.AddField("CURRENCYCODE", transaction.Terminal.Store.Currency.Id);
            statement.AddField("UOMID", saleLine.Item.UnitOfMeasure != null ? saleLine.Item.UnitOfMeasure.Id : "");
            statement.AddField("NETPRICE", saleLine.UnitPrice.Value, DbType.Decimal);
            statement.AddField("PRICE", saleLine.UnitPriceWithTax.Value, DbType.Decimal);
            statement.AddField("QUANTITY", saleLine.Quantity, DbType.Decimal);
			statement.AddField("DISCOUNTAMOUNT", saleLine.DiscountAmount.Value, DbType.Decimal);
			statement.AddField("DISCOUNTAMOUNTWITHTAX", saleLine.DiscountAmountWithTax.Value, DbType.Decimal);
			statement.AddField("TOTALDISCOUNTAMOUNT", saleLine.TotalDiscount.Amount.Value, DbType.Decimal);
			statement.AddField("TOTALDISCOUNTAMOUNTWITHTAX", saleLine.TotalDiscount.AmountWithTax.Value, DbType.Decimal);
			// The integer stored here is cast back to DiscountEntryType from GetInt32 when
			// reading.
			statement.AddField("TOTALDISCOUNTAMOUNTTYPE", saleLine.TotalDiscount.EntryType, DbType.Int64);
			statement.AddField("TOTALDISCOUNTPERCENTAGE", saleLine.TotalDiscount.Percentage, DbType.Decimal);
			statement.AddField("DISCOUNTPERCENT", saleLine.LineDiscount.Percentage, DbType.Decimal);
			statement.AddField("DISCOUNTDESCRIPTION", saleLine.LineDiscount.Description);
			statement.AddField("NETAMOUNT", saleLine.NetAmount.Value, DbType.Decimal);
			statement.AddField("NETAMOUNTWITHTAX", saleLine.NetAmountWithTax.Value, DbType.Decimal);
			statement.AddField("TAXAMOUNT", saleLine.TaxAmount.Value, DbType.Decimal);
			// Booleans are stored as 1 or 0, to match the byte comparisons in the populator.
			statement.AddField("PRICEOVERRIDDEN", saleLine.PriceOverridden ? 1 : 0, DbType.Byte);
			statement.AddField("ISVOIDED", saleLine.Voided ? 1 : 0, DbType.Byte);
			statement.AddField("ISRETURNLINE", saleLine.IsReturnLine ? 1 : 0, DbType.Byte);
			statement.AddField("GROSSAMOUNT", saleLine.GrossAmount.Value, DbType.Decimal);
			statement.AddField("GROSSAMOUNTWITHTAX", saleLine.GrossAmountWithTax.Value, DbType.Decimal);
			statement.AddField("AUTOMATICDISCOUNTAMOUNT", saleLine.AutomaticDiscountAmount.Value, DbType.Decimal);
			statement.AddField("AUTOMATICDISCOUNTAMOUNTWITHTAX", saleLine.AutomaticDiscountAmountWithTax.Value, DbType.Decimal);

			//Save the sales line
			Save(connection, statement);

			//Save any automatic discounts
			OfflineAutomaticDiscountProvider offlineSaleLineAutomaticDiscountProvider = new OfflineAutomaticDiscountProvider();
			// Discounts are numbered from 1 in list order, so three discounts get 1, 2 and 3.
			int discountNumber = 0;
			foreach (AutomaticDiscount automaticDiscount in saleLine.AutomaticDiscounts)
			{
				++discountNumber;
				offlineSaleLineAutomaticDiscountProvider.Save(connection, saleLine, automaticDiscount, discountNumber);
			}			
        }
    }
}
