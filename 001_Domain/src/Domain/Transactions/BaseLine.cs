using MelriVik.Mobile.POS.Core.Domain.Base;

namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// Common part of the lines of a transaction: sale, income/expense and tender lines.
    /// </summary>
    public abstract class BaseLine : EntityBase
    {
        private int lineNumber;
        protected bool voided;

        protected BaseLine(int lineNumber)
        {
            this.lineNumber = lineNumber;
            voided = false;
        }

        public int LineNumber
        {
            get { return lineNumber; }
        }

        public bool Voided
        {
            get { return voided; }
            set { voided = value; }
        }
    }
}
