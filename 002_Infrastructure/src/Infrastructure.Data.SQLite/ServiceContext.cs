/*
 * Owns one database Connection for its lifetime: it is created in the constructor, exposed to
 * providers in this assembly and released in Dispose.
 */
using System.Data.SqlClient;
using Domain;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Utils;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.TenderTypes;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace Infrastructure.Data.SQLite
{
    /// <summary>
    /// Class that services requests for connections to the database
    /// </summary>
    public class ServiceContext : ILocalServiceContext
    {
        Connection mConnection;

        public ServiceContext()
        {
            mConnection = new Connection();
        }

        /// <summary>
        /// After this call the property still returns the same, now disposed, object.
        /// </summary>
        public void Dispose()
        {
            mConnection.Dispose();
        }

        internal Connection Connection
        {
            get
            {
                return mConnection;
            }
        }
    }
}
