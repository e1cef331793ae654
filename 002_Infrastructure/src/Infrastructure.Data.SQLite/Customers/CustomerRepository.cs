/*
 * Looks up customers in the local SQLite database, either by exact account number or through a
 * free-text search. CustomerFactory maps a row to a Customer whose Currency, when the row names
 * one, holds only the code. Each caller then replaces that Currency with the full record from
 * CurrencyRepository. The search first treats the first word as an account-number prefix. Only
 * when that finds nothing does it match every word against the name. Exact lookups return an
 * UnknownCustomer instead of null, and search failures are wrapped in POSSQLException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Customers.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Currencies;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Customers
{
    /// <summary>
    /// Builds a Customer from the reader's current row; the caller must already have called Read.
    /// </summary>
    internal class CustomerFactory
    {
        internal static class FieldNames
        {
            public const string AccountNum = "ACCOUNTNUM";
            public const string Name = "NAME";
            public const string Currency = "CURRENCY";
            public const string Blocked = "BLOCKED";

            public const string Street = "STREET";
            public const string City = "CITY";
            public const string ZipCode = "ZIPCODE";
            public const string State = "STATE";

            public const string County = "COUNTY";
            public const string Country = "COUNTRY";

            public const string Url = "URL";
            public const string Email = "EMAIL";

            public const string CellularPhone = "CELLULARPHONE";
            public const string PhoneLocal = "PHONELOCAL";
            public const string InclTax = "INCLTAX";
            public const string TaxGroup = "TAXGROUP";
            public const string FirstName = "FIRSTNAME";
            public const string MiddleName = "MIDDLENAME";
            public const string LastName = "LASTNAME";
            public const string NamePrefix = "NAMEPREFIX";
            public const string NameSuffix = "NAMESUFFIX";
            public const string ReceiptOption = "RECEIPTOPTION";
            public const string ReceiptEmail = "RECEIPTEMAIL";
            public const string IsDeleted = "ISDELETED";
        }

        /// <summary>
        /// Text columns use ToString, so NULL columns become empty strings. Street, city, state,
        /// zip, country and both phone columns are gathered into a new Address.
        /// </summary>
        public Customer BuildEntity(System.Data.IDataReader reader)
        {
            var customer = new Customer(reader[FieldNames.AccountNum].ToString());
            customer.Name = reader[FieldNames.Name].ToString();
            customer.FirstName = reader[FieldNames.FirstName].ToString();
            customer.MiddleName = reader[FieldNames.MiddleName].ToString();
            customer.LastName = reader[FieldNames.LastName].ToString();
            customer.NamePrefix = reader[FieldNames.NamePrefix].ToString();
            customer.NameSuffix = reader[FieldNames.NameSuffix].ToString();
            // Currency is left unset when the column is empty. Otherwise it is a bare Currency
            // carrying only the code, which the repository methods replace with the stored
            // currency.
            if (!string.IsNullOrEmpty(reader[FieldNames.Currency].ToString()))
                customer.Currency =
                    new Domain.Currencies.Currency(reader[FieldNames.Currency].ToString());
            // ToBool treats NULL as false, a numeric string or number as true when non-zero, and
            // otherwise accepts only "true" in any case.
            customer.IsBlocked = reader[FieldNames.Blocked].ToBool();
            customer.Address =
                new Domain.Addresses.Address
                {
                    Address1 = reader[FieldNames.Street].ToString(),
                    City = reader[FieldNames.City].ToString(),
                    StateProvinceRegion = reader[FieldNames.State].ToString(),
                    PostalCode = reader[FieldNames.ZipCode].ToString(),
                    Country = reader[FieldNames.Country].ToString(),
                    CellPhoneNumber = reader[FieldNames.CellularPhone].ToString(),
                    PhoneNumber = reader[FieldNames.PhoneLocal].ToString()
                };
            customer.Url = reader[FieldNames.Url].ToString();
            customer.Email = reader[FieldNames.Email].ToString();

            // InclTax and ReceiptOption are read as integers with GetInt32 rather than through
            // ToString.
            customer.InclTax = reader.GetInt32(reader.GetOrdinal(FieldNames.InclTax));
            customer.TaxGroup = reader[FieldNames.TaxGroup].ToString();
            customer.ReceiptOption = reader.GetInt32(reader.GetOrdinal(FieldNames.ReceiptOption));
            customer.ReceiptEmail = reader[FieldNames.ReceiptEmail].ToString();
            return customer;
        }
    }

    /// <summary>
    /// Every query method opens and closes its own connection and loads each found customer's
    /// currency separately.
    /// </summary>
    public class CustomerRepository
    {
        /// <summary>
        /// Exact match on AccountNum; only the first row read is used by GetCustomerById.
        /// </summary>
        private static readonly string getCustomerCommandText =
            "Select * From Customer where AccountNum=@Id limit 100";
        private static readonly string getCustomerByAccountNumCommandText =
            "Select * From Customer where AccountNum like @AccountNum";
        private static readonly string getCustomerByNameCommandText =
            "Select * From Customer where Name like @Name{0}";
        
        /// <summary>
        /// Never returns null: when no row matches, an UnknownCustomer carrying the requested id is
        /// returned. Exceptions propagate unchanged.
        /// </summary>
        public Customer GetCustomerById(string customerId)
        {
            var factory = new CustomerFactory();

            Customer customer = null;
            try
            {
                var conn = SqliteHelper.DatabaseConnection();

                var cmd = new Mono.Data.Sqlite.SqliteCommand(getCustomerCommandText, conn);
                cmd.Parameters.Add("@Id", System.Data.DbType.String).Value = customerId;
                var rdr = cmd.ExecuteReader();
                if(rdr.Read())
                {
                    customer = factory.BuildEntity(rdr);
                    // The placeholder currency's Id is the stored code. GetCurrency opens its own
                    // connection and returns an UnknownCurrency when the code has no row.
                    if (customer.Currency != null)
                        customer.Currency = new CurrencyRepository().GetCurrency(customer.Currency.Id);
                }
                rdr.Close();
                cmd.Dispose();
                SqliteHelper.CloseDBConnection(conn);

                if (customer == null)
                    return new UnknownCustomer(customerId);
                return customer;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Splits the criteria on spaces, dropping empty entries; blank or all-space input returns
        /// an empty list. Only the first word is used here, as an account-number prefix. For
        /// example, "C10 smith" runs AccountNum like 'C10%' with at most 100 rows, and the name
        /// search runs only if that finds none.
        /// </summary>
        public List<Customer> CustomerSearch(string criteria)
        {
            var factory = new CustomerFactory();
            var customers = new List<Customer>();

            string command = string.Empty;

            var input = criteria.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!input.Any())
                return customers;

            command = getCustomerByAccountNumCommandText;
            command = command + " limit 100";

            try
            {
                var conn = SqliteHelper.DatabaseConnection();
                var cmd = new Mono.Data.Sqlite.SqliteCommand(command, conn);
                // The trailing % makes this a prefix match. Any % or _ the user types acts as a
                // LIKE wildcard.
                cmd.Parameters.Add("@AccountNum", System.Data.DbType.String).Value = input[0] + "%";
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    var cust = factory.BuildEntity(rdr);
                    if (cust.Currency != null)
                        cust.Currency = new CurrencyRepository().GetCurrency(cust.Currency.Id);
                    customers.Add(cust);
                }
                rdr.Close();
                cmd.Dispose();
                SqliteHelper.CloseDBConnection(conn);

                // The fallback receives the whole original criteria, not just the first word.
                if (customers.Count == 0)
                    return CustomerSearchByName(criteria);

                return customers;
            }
            catch (Exception ex)
            {
                // Any failure, including one from the name fallback, reaches the caller as a
                // POSSQLException with CustomerSearchError and the original exception inside.
                throw new POSSQLException(SQLStatusCode.CustomerSearchError, ex);
            }
        }
        /// <summary>
        /// Matches each word anywhere in Name and returns customers matching any of the words.
        /// </summary>
        private List<Customer> CustomerSearchByName(string criteria)
        {
            var factory = new CustomerFactory();
            var customers = new List<Customer>();

            string command = string.Empty;

            var input = criteria.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!input.Any())
                return customers;

            // For "ann lee" this builds "Select ... like @Name0 union Select ... like @Name1 Order
            // by Name limit 100". UNION removes duplicate rows, and the ORDER BY and LIMIT apply
            // to the combined result.
            command = string.Format(getCustomerByNameCommandText, 0);
            
            for (int i = 1; i < input.Count(); i++)
            {
                command = command + " union " + string.Format(getCustomerByNameCommandText, i);
            }

            command += " Order by Name limit 100";
            try
            {
                var conn = SqliteHelper.DatabaseConnection();
                var cmd = new Mono.Data.Sqlite.SqliteCommand(command, conn);
                for (int i = 0; i < input.Count(); i++)
                {
                    // Each word is wrapped as %word% so it matches anywhere in the name. The
                    // parameter index matches the placeholder number used when building the
                    // command.
                    cmd.Parameters.Add("@Name" + i, System.Data.DbType.String).Value = "%" + input[i] + "%";
                }
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    var cust = factory.BuildEntity(rdr);
                    if (cust.Currency != null)
                        cust.Currency = new CurrencyRepository().GetCurrency(cust.Currency.Id);
                    customers.Add(cust);
                }
                rdr.Close();
                cmd.Dispose();
                SqliteHelper.CloseDBConnection(conn);

                return customers;
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.CustomerSearchError, ex);
            }
        }
    }
}
