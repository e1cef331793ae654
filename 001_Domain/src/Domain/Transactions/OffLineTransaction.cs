/*
 * Pairs a retail transaction with read-only flags for whether it was posted and whether its e-mail
 * was sent, plus a settable e-mail address.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public class OffLineTransaction
    {
        private RetailTransaction retailTransaction;
        private bool posted, emailSent;

        public string Email { get; set; }

        /// <summary>
        /// Both flags start false and Email starts empty; the three-argument constructor chains
        /// here, so Email is empty there too.
        /// </summary>
        public OffLineTransaction(RetailTransaction retailTransaction)
        {
            Email = string.Empty;
            this.retailTransaction = retailTransaction;
        }

        public OffLineTransaction(RetailTransaction retailTransaction, bool posted, bool emailSent)
            : this(retailTransaction)
        {
            this.posted = posted;
            this.emailSent = emailSent;
        }

        public RetailTransaction RetailTransaction
        {
            get { return retailTransaction; }
        }

        public bool Posted
        {
            get { return posted; }
        }

        public bool EmailSent
        {
            get { return emailSent; }
        }
    }
}
