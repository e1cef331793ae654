namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    /// <summary>
    /// Marks a repository of terminals.
    /// </summary>
    public interface ITerminalRepository
    {
    }
}
