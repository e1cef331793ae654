/*
 * A transaction line that carries a payment: the line number goes to the base line, and the
 * payment is exposed only through a getter.
 */
using MelriVik.Mobile.POS.Core.Domain.Payments;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    public class TenderLine : BaseLine
    {
        private Payment payment;

        public TenderLine(int lineNumber, Payment payment) : base(lineNumber)
        {
            this.payment = payment;
        }

        /// <summary>
        /// Sets the inherited voided flag, which the two-argument constructor leaves as the base
        /// sets it.
        /// </summary>
        public TenderLine(int lineNumber, Payment payment, bool voided) : base(lineNumber)
        {
            this.payment = payment;
            this.voided = voided;
        }

        public Payment Payment => payment;
    }
}
