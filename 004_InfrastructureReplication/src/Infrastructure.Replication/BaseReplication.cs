/*
 * Holds the state and helpers that every replication class shares: the per-instance ThreadId and
 * TotalCount, the retry limits, and access to the replication status repository that stores each
 * table's last key and progress.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using System;

namespace Infrastructure.Replication
{
    public abstract class BaseReplication
    {
        public string ThreadId { get; set; }
        public int TotalCount { get; set; }
        protected int retryCounter;
        protected int sqlRetryCounter;
        private ReplicationStatusRepository replicationStatusRepository;

        public BaseReplication()
        {
            DB.CreateTables("");
            // Status rows saved by this instance carry this identifier unless ThreadId is
            // reassigned.
            ThreadId = Guid.NewGuid().ToString();
            TotalCount = 0;
            // These allow three web service attempts and two save attempts per batch, and
            // subclasses read them in their retry loops.
            retryCounter = 3;
            sqlRetryCounter = 2;
            replicationStatusRepository = new ReplicationStatusRepository();
        }

        protected string GetLastKey(TableName tableName)
        {
            // The enum member's name is the lookup key, so renaming a TableName member changes
            // which stored key is found.
            return replicationStatusRepository.GetLastKey(tableName.ToString());
        }

        protected void SaveLastKey(TableName tableName, bool isFullReplication, string lastKey, int recordCount, int totalCount, string threadId, bool isFinal)
        {
            replicationStatusRepository.Save(tableName.ToString(), isFullReplication, lastKey, recordCount, totalCount, threadId, isFinal);
        }

        /// <summary>
        /// Pause before the web service is called again after a failed call.
        /// </summary>
        public static void LongWait()
        {
            System.Threading.Thread.Sleep(2000);
        }
    }
}
