using System;
using MelriVik.Mobile.POS.Core.Domain.Terminals;

namespace Infrastructure.Data.WS
{
    public class TerminalRepository : IRemoteTerminalRepository
    {
        /// <summary>
        /// The back office does not hand out receipt numbers ahead of a sale; it numbers a sale when it is posted.
        /// </summary>
        public string GetNextReceiptID(string previousReceiptId, string terminalId)
        {
            throw new NotImplementedException();
        }
    }
}
