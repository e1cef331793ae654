/*
 * Records one income or expense entry: an account number, an amount in a given currency and a
 * tender line reference. Voiding is the only change it allows after construction.
 */
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.Items;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public class IncomeExpenseLine : BaseLine
    {
        private string accountNumber;
        private Money amount;
        private string tenderLineReference;

        /// <summary>
        /// New lines always start not voided, and the decimal amount is wrapped in Money with the
        /// supplied currency.
        /// </summary>
        public IncomeExpenseLine(int lineNumber, string accountNumber, decimal amount, string tenderLineReference, Currency currency)
            : base(lineNumber)
        {
            this.accountNumber = accountNumber;
            this.amount = new Money(amount, currency);
            this.tenderLineReference = tenderLineReference;
            voided = false;
        }

        public string AccountNumber
        {
            get { return accountNumber; }
        }

        public Money Amount
        {
            get { return amount; }
        }

        public string TenderLineReference
        {
            get { return tenderLineReference; }
        }

        /// <summary>
        /// Voiding only goes one way; this class offers no way to undo it.
        /// </summary>
        public void Void()
        {
            voided = true;
        }

        public static IncomeExpenseLine FromRepository(int lineNumber, string accountNumber, decimal amount, string tenderLineReference, Currency currency, bool voided)
        {
            // The object initializer runs after the constructor has cleared voided, so the stored
            // flag wins.
            return new IncomeExpenseLine(lineNumber, accountNumber, amount, tenderLineReference, currency) { voided = voided };
        }
    }
}
