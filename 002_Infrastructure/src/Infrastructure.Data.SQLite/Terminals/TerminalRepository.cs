/*
 * Gives the domain terminal and store lookups, opening and disposing a Connection per call and
 * handing it to TerminalProvider or StoreProvider. Single lookups never return null: a missing
 * terminal becomes an UnknownTerminal and a missing store an UnknownStore. Failures in the lookups
 * are rethrown as POSSQLException with TerminalOrStoreError.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Terminals.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals
{
    public class TerminalRepository : ILocalTerminalRepository, ITerminalRepository
    {
        /// <summary>
        /// Exceptions here are not wrapped and propagate as thrown. The long count is narrowed to
        /// int by an unchecked cast, so a count above int.MaxValue would wrap.
        /// </summary>
        public int GetTerminalCount()
        {
            using (var connection = new Connection())
            {
                var provider = new TerminalProvider();
                return (int) provider.Count(connection);
            }
        }
        
        public Terminal GetTerminal(string terminalId)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new TerminalProvider();

                    Terminal term = provider.Get(connection, terminalId);
                    // A terminal found in the database already has its Store resolved, to an
                    // UnknownStore when needed.
                    return term ?? new Domain.Terminals.SpecialCase.UnknownTerminal();
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError, ex);
            }
        }

      
        /// <summary>
        /// The list holds only stored rows; no special-case stores are added here.
        /// </summary>
        public List<Store> GetStores()
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new StoreProvider();
                    return provider.GetAll(connection);
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError, ex);
            }
        }

        public Store GetStore(string storeId)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new StoreProvider();
                    Store store = provider.Get(connection, storeId);
                    // Callers can test for UnknownStore rather than null when the id has no row.
                    return store ?? new UnknownStore();
                }
            }
            catch (Exception ex)
            {
                throw new POSSQLException(SQLStatusCode.TerminalOrStoreError, ex);
            }
            
        }


    }
}
