/*
 * Terminal and store lookups and receipt numbering, where each call is given the repository to use
 * instead of the service holding one.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    public interface ITerminalService
    {
        Terminal GetTerminal(ILocalTerminalRepository repository, string terminalId);
        List<Store> GetStores(ILocalTerminalRepository repository);
        string GetNextReceiptID(IRemoteTerminalRepository repository, string previousReceiptId, string terminalId);
    }
}
