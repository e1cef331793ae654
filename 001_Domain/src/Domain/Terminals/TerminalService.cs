/*
 * Passes terminal, store and receipt-number requests straight on to the repository supplied with
 * each call and returns the repository's answer unchanged. The service holds no fields, so one
 * instance can work with any local or remote repository.
 */
using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Terminals
{
    public class TerminalService : ITerminalService
    {
        public Terminal GetTerminal(ILocalTerminalRepository repository, string terminalId)
        {
            return repository.GetTerminal(terminalId);
        }

        public List<Store> GetStores(ILocalTerminalRepository repository)
        {
            return repository.GetStores();
        }

        /// <summary>
        /// The receipt number that follows <paramref name="previousReceiptId"/> on the terminal.
        /// </summary>
        public string GetNextReceiptID(IRemoteTerminalRepository repository, string previousReceiptId, string terminalId)
        {
            return repository.GetNextReceiptID(previousReceiptId, terminalId);
        }
    }
}
