/*
 * Replicates staff-to-store link records for a store from the POS service into the local import
 * table. Replicate drives a batch loop that fetches through ReplicateStaffStoreLink, saves through
 * SaveToSql and records the key under TableName.StaffStoreLink. Both helpers retry before letting
 * an exception through, and a full run calls DeleteAll once before its first save.
 */
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class StaffStoreLinkReplication : BaseReplication
    {
        private StaffStoreLinkImportRepository importRepository;

        public StaffStoreLinkReplication()
        {
            importRepository = new StaffStoreLinkImportRepository();
        }

        /// <summary>
        /// The do-while always makes at least one request and stops after batch 200. If each batch
        /// returns 100 records, that caps one call at 20,000 records, and the rest is not fetched
        /// in this call.
        /// </summary>
        public void Replicate(string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int batch = 0;
            int recordsRemaining = 0;
            int recordCount = 0;

            TotalCount = 0;

            if (!fullReplication)
            {
                lastKey = GetLastKey(TableName.StaffStoreLink);
            }

            do
            {
                ReplStaffStoreLinkResponse result = ReplicateStaffStoreLink(storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = result.RecordsRemaining;
                lastKey = result.LastKey;
                maxKey = result.MaxKey;
                // recordCount accumulates across batches and is what SaveLastKey receives, while
                // TotalCount stays at the first response's figure.
                recordCount = recordCount + result.StaffStoreLinks.Count;

                if (batch == 0)
                {
                    TotalCount = recordsRemaining + recordCount;
                }

                if (fullReplication && batch == 0)
                {
                    DeleteAll();
                }

                SaveToSql(result.StaffStoreLinks);
                SaveLastKey(TableName.StaffStoreLink, fullReplication, lastKey, recordCount, TotalCount, ThreadId, (recordsRemaining == 0));
                batch++;
            }
            while (recordsRemaining > 0 && batch < 200);
        }

        private ReplStaffStoreLinkResponse ReplicateStaffStoreLink(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS posService = new POS();
            ReplStaffStoreLinkResponse result = null;

            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    result = posService.ReplicateStaffStoreLink(storeId, batchSize, fullReplication, lastKey, maxKey);
                    break;
                }
                catch (Exception e)
                {
                    if (i == retryCounter)
                    {
                        throw e;
                    }
                }
            }

            return result;
        }

        private void SaveToSql(List<StaffStoreLink> list)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(list);
                    break;
                }
                catch (Exception ex)
                {
                    if (i == sqlRetryCounter)
                    {
                        throw ex;
                    }
                }
            }
        }

        private void DeleteAll()
        {
            importRepository.DeleteAll();
        }
    }
}
