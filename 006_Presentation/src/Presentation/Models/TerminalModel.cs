/*
 * Reads terminals and stores from the local SQLite terminal repository through TerminalService.
 * Failures are reported through HandleUIException, and fallbacks are returned instead: an
 * UnknownTerminal for a terminal lookup, an empty list for stores.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Terminals.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals;
namespace Presentation.Models
{
    public class TerminalModel : BaseModel
    {
        public TerminalModel(Context context) : base(context)
        {
            terminalService = new TerminalService();
            localTerminalRepository = new TerminalRepository();
        }

        ITerminalService terminalService;
        ILocalTerminalRepository localTerminalRepository;

        /// <summary>
        /// Returns an UnknownTerminal rather than null when the lookup throws, so callers can still
        /// read it.
        /// </summary>
        public Terminal GetTerminal(string terminalId)
        {
            try
            {
                return terminalService.GetTerminal(localTerminalRepository, terminalId);
            }
            catch (Exception e)
            {
                var terminal = new UnknownTerminal();
                HandleUIException(e);
                return terminal;
            }
        }

        /// <summary>
        /// Returns an empty list after HandleUIException when the local lookup throws.
        /// </summary>
        public List<Store> GetStores()
        {
            try
            {
                return terminalService.GetStores(localTerminalRepository);
            }
            catch (Exception e)
            {
                HandleUIException(e);
            }

            return new List<Store>();
        }
    }
}
