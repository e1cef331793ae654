namespace MelriVik.Mobile.POS.Core.Domain.Transactions
{
    /// <summary>
    /// Marks a repository that stores transactions, locally or in the back office.
    /// </summary>
    public interface ITransactionRepository
    {
    }
}
