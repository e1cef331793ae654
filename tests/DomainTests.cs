/*
 * Checks domain rules one at a time against small in-memory fakes: BarcodeParser is given a list
 * of masks and a scanned code, CurrencyService and Money round and format an amount,
 * CustomerService forwards a search, and Encryption hashes and checks passwords and licence codes.
 * Each fake implements only the members its test reaches and throws NotSupportedException from the
 * rest, so an unexpected call fails the test instead of returning made-up data. The rounding test
 * switches the thread's culture and puts it back, because its expected strings use a dot as
 * decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MelriVik.Mobile.POS.Core.Domain.Barcodes;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Customers;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the domain model outside transactions: barcode masks, currency rounding, customer search, password hashes.
    /// </summary>
    public class DomainTests : TestHome
    {
        /// <summary>
        /// In the pattern, the prefix 22 is followed by five item digits, five price digits and one
        /// check character; the two segments added below describe the item and price parts, the
        /// price one with two decimals.
        /// </summary>
        private static BarcodeMask PriceMask()
        {
            var mask = new BarcodeMask("22", "22IIIIIPPPPPC");
            mask.Segments.Add(new BarcodeMask.Segment(BarcodeMask.Segment.ItemChar, 5));
            mask.Segments.Add(new BarcodeMask.Segment(BarcodeMask.Segment.PriceChar, 5) { Decimals = 2 });
            return mask;
        }

        [Fact]
        public void BarcodeWithAMaskPrefixIsCutIntoTheMaskSegments()
        {
            var mask = PriceMask();

            // The empty-prefix mask is listed first, yet for a code starting with 22 the parser is
            // expected to return the price mask. Tracing 2240020012508: prefix 22, item 40020,
            // price 01250, leaving the check digit 8 outside any segment.
            var result = BarcodeParser.Parse(new[] { new BarcodeMask("", "IIII"), mask }, "2240020012508");

            Assert.Same(mask, result.Mask);
            Assert.Equal(new[] { "40020", "01250" }, result.BarcodeSegmentsValues.ConvertAll(v => v.Value));
            // Values stay raw digit strings such as 01250; the two decimals are read from the
            // segment, not applied to the value.
            Assert.Equal(2, result.BarcodeSegmentsValues[1].Segment.Decimals);
        }

        [Fact]
        public void PlainBarcodeMatchesNoMask()
        {
            // The code starts with 57, not 22, so no mask applies and the whole code comes back as
            // the barcode with no segments.
            var result = BarcodeParser.Parse(new[] { PriceMask() }, "5701234567899");

            Assert.Null(result.Mask);
            Assert.Equal("5701234567899", result.Barcode);
            Assert.Empty(result.BarcodeSegmentsValues);
        }

        [Fact]
        public void BarcodeWithAMaskPrefixButTooShortForItsSegmentsMatchesNoMask()
        {
            // 22400 has the prefix but only five characters, while the prefix and both segments
            // need twelve, so the parser falls back to no mask instead of cutting short segments.
            var result = BarcodeParser.Parse(new[] { PriceMask() }, "22400");

            Assert.Null(result.Mask);
            Assert.Equal("22400", result.Barcode);
        }

        /// <summary>
        /// With a step of 0.05, 1.23 lies 0.03 above 1.20 and 0.02 below 1.25, so nearest gives
        /// 1.25, down gives 1.20 and up gives 1.25.
        /// </summary>
        [Theory]
        [InlineData(CurrencyRoundingMethod.RoundNearest, "1.25")]
        [InlineData(CurrencyRoundingMethod.RoundDown, "1.20")]
        [InlineData(CurrencyRoundingMethod.RoundUp, "1.25")]
        public void AmountsRoundAsTheirCurrencySays(CurrencyRoundingMethod method, string expected)
        {
            var previous = CultureInfo.CurrentCulture;
            // The expected strings use a dot, so the current culture is pinned to the invariant
            // one, and it is restored in finally so later tests on this thread keep theirs.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // The fake hands back this CHF currency for any code, with rounding step 0.05 and
                // the prefix CHF followed by a space.
                var repository = new CurrencyRepositoryFake(new Currency("CHF") { RoundOffAmount = 0.05M, RoundOffTypeAmount = method, CurrencyPrefix = "CHF " });
                var currency = new CurrencyService(repository).GetCurrency("CHF");

                Assert.Equal(expected, new Money(1.23M, currency).RoundForDisplay());
                // Passing true with the Regular format is expected to put the currency prefix
                // before the same rounded amount.
                Assert.Equal("CHF " + expected, new Money(1.23M, currency).RoundForDisplay(true, Utils.DecimalUtils.DecimalFormat.Regular));
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void CustomerSearchAsksTheRepository()
        {
            var repository = new CustomerRepositoryFake();

            // The service is expected to pass the search type, text and row limit to the
            // repository unchanged and return its list as is; LastSearch records them as Name Ann
            // 10.
            var found = new CustomerService(repository).CustomerSearch(CustomerSearchType.Name, "Ann", 10);

            Assert.Equal("C1", Assert.Single(found).Id);
            Assert.Equal("Name Ann 10", repository.LastSearch);
        }

        [Fact]
        public void StaffPasswordIsCheckedAgainstItsStoredHash()
        {
            // Encrypt is expected to give this hash in upper-case hex; the check accepts the
            // lower-case form too, so the comparison ignores case, while a different password
            // fails.
            const string stored = "03AC674216F3E15C761EE1A5E255F067953623C8B388B4459E13F978D7C846F4";

            Assert.Equal(stored, Encryption.Encrypt("1234"));
            Assert.True(Encryption.CheckPasswordValidity("1234", stored.ToLowerInvariant()));
            Assert.False(Encryption.CheckPasswordValidity("4321", stored));
        }

        [Fact]
        public void LicenceCodeThatIsNoHashCannotBeVerified()
        {
            // A licence code that cannot be read as a hash throws FormatException instead of
            // giving false.
            Assert.Throws<FormatException>(() => Encryption.VerifyHash("device", "no hash"));
        }

        /// <summary>
        /// Returns the one currency it was built with, whatever code is asked for; the rate and
        /// tender-currency lookups are not needed by the rounding test and throw.
        /// </summary>
        private class CurrencyRepositoryFake : ICurrencyRepository
        {
            private readonly Currency currency;

            public CurrencyRepositoryFake(Currency currency)
            {
                this.currency = currency;
            }

            public Currency GetCurrency(string currencyCode)
            {
                return currency;
            }

            public CurrencyExchRate GetCurrencyExchRate(string currencyCode)
            {
                throw new NotSupportedException();
            }

            public List<StoreTenderTypeCurrency> GetStoreTenderTypeCurrencies()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Records the arguments of the last CustomerSearch call as one string and always answers
        /// with the single customer C1; the other lookups throw.
        /// </summary>
        private class CustomerRepositoryFake : ICustomerRepository
        {
            public string LastSearch { get; private set; }

            public List<Customer> CustomerSearch(CustomerSearchType searchType, string searchString, int maxNumberOfRowsReturned = 500)
            {
                LastSearch = searchType + " " + searchString + " " + maxNumberOfRowsReturned;
                return new List<Customer> { new Customer("C1") };
            }

            public Customer CustomerGetByCustomerId(string customerId)
            {
                throw new NotSupportedException();
            }

            public List<Customer> CustomerSearchByEmail(string email)
            {
                throw new NotSupportedException();
            }

            public List<Customer> CustomerSearchByName(string name)
            {
                throw new NotSupportedException();
            }

            public List<Customer> CustomerSearchByPhoneNumber(string phoneNumber)
            {
                throw new NotSupportedException();
            }
        }
    }
}
