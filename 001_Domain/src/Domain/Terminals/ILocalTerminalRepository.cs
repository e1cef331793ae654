using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    /// <summary>
    /// The terminals and stores replicated to the device.
    /// </summary>
    public interface ILocalTerminalRepository
    {
        Terminal GetTerminal(string terminalId);
        List<Store> GetStores();
    }
}
