namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    /// <summary>
    /// The back office's numbering of receipts.
    /// </summary>
    public interface IRemoteTerminalRepository
    {
        string GetNextReceiptID(string previousReceiptId, string terminalId);
    }
}
