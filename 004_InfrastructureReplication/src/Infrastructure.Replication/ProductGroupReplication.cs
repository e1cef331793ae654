/*
 * Replicates product groups for a store from the POS service into local storage, batch by batch.
 * Replicate owns the paging loop and progress bookkeeping, and ReplicateProductGroups wraps the
 * service call in retries. SaveToSql wraps the repository save in retries, and DeleteAll is called
 * at the start of a full run. The repository is created once per instance and reused for every
 * batch.
 */
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class ProductGroupReplication : BaseReplication
    {
        private ProductGroupImportRepository importRepository;

        public ProductGroupReplication()
        {
            importRepository = new ProductGroupImportRepository();
        }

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
                lastKey = GetLastKey(TableName.ProductGroup);
            }

            do
            {
                ReplProductGroupResponse result = ReplicateProductGroups(storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = result.RecordsRemaining;
                lastKey = result.LastKey;
                maxKey = result.MaxKey;
                recordCount = recordCount + result.ProductGroups.Count;

                // TotalCount is fixed from the first response as rows received plus rows
                // remaining; for example, 100 received and 40 remaining gives 140. Later responses
                // never change it, so it stays as first reported even if the server's remaining
                // count shifts.
                if (batch == 0)
                {
                    TotalCount = recordsRemaining + recordCount;
                }

                if (fullReplication && batch == 0)
                {
                    DeleteAll();
                }

                SaveToSql(result.ProductGroups);
                SaveLastKey(TableName.ProductGroup, fullReplication, lastKey, recordCount, TotalCount, ThreadId, (recordsRemaining == 0));
                batch++;
            }
            while (recordsRemaining > 0 && batch < 200);
        }

        /// <summary>
        /// Creates a new service client per batch and tries up to retryCounter times without
        /// waiting between attempts, rethrowing the last failure.
        /// </summary>
        private ReplProductGroupResponse ReplicateProductGroups(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS posService = new POS();
            ReplProductGroupResponse result = null;

            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    result = posService.ReplicateProductGroups(storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ProductGroup> productgroups)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(productgroups);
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
