/*
 * Copies BarcodeMask records from the Inventory web service into the local import repository in
 * batches, recording progress after each batch so a later delta run can resume. Replicate runs the
 * loop: ReplicateBarcodeMasks fetches one batch with retries, SaveToSql stores it with retries,
 * and the base class keeps the last key and the counts. A full run clears the local table once,
 * after the first batch has arrived and before that batch is saved.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Replication
{
    public class BarcodeMaskReplication : BaseReplication
    {
        /// <summary>
        /// One repository per instance, used for every batch save and for the single delete of a
        /// full run.
        /// </summary>
        private BarcodeMaskImportRepository importRepository;

        public BarcodeMaskReplication()
        {
            importRepository = new BarcodeMaskImportRepository();
        }

        public void Replicate(string storeId, string terminalId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int iteration = 0;
            int itemCountToReplicate = 0;
            int countSoFar = 0;
            TotalCount = 0;

            if (!fullReplication)
            {
                // Only a delta run reads the stored key, so a full run's first request goes out
                // with the initial lastKey.
                lastKey = GetLastKey(TableName.BarcodeMask);
            }

            // do replication from last key
            do
            {
                // The lastKey and maxKey from each response become the arguments of the next
                // request.
                DordaVia.Contracts.Data.Inventory.Replication.ReplBarcodeMaskResponse replResponse = ReplicateBarcodeMasks(storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
                itemCountToReplicate = replResponse.RecordsRemaining;
                lastKey = replResponse.LastKey;
                maxKey = replResponse.MaxKey;
                countSoFar = countSoFar + replResponse.BarcodeMasks.Count;

                // get total count
                if (iteration == 0)
                {
                    // Worked example: a first batch of 100 with RecordsRemaining 250 gives
                    // TotalCount 350, and later batches leave it unchanged.
                    TotalCount = itemCountToReplicate + countSoFar;
                }

                if (fullReplication && iteration == 0)
                {
                    // Because this comes after the first fetch, a first call that fails on every
                    // attempt throws before any local rows are deleted.
                    DeleteAll();
                }

                //store the data in SQL lite database
                SaveToSql(replResponse.BarcodeMasks);

                // save the last key in sql
                SaveLastKey(TableName.BarcodeMask, fullReplication, lastKey, countSoFar, TotalCount, ThreadId, itemCountToReplicate == 0);
                // Continuing the example, three more batches of 100, 100 and 50 follow, and the
                // last reports 0 remaining, so its status is saved as final and the loop stops.
                // The loop also stops after 200 batches.
                iteration++;
            }
            while (itemCountToReplicate > 0 && iteration < 200);
        }

        private DordaVia.Contracts.Data.Inventory.Replication.ReplBarcodeMaskResponse ReplicateBarcodeMasks(string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            Inventory inventoryService = new Inventory();
            DordaVia.Contracts.Data.Inventory.Replication.ReplBarcodeMaskResponse result = null;
            for (int attempt = 1; attempt <= retryCounter; attempt++)
            {
                try
                {
                    result = inventoryService.ReplicateBarcodeMasks(storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
                    break; // successful - drop out of the loop
                }
                catch (Exception ex)
                {
                    // if last attempt - throw exception                
                    if (attempt == retryCounter)
                    {
                        throw ex;
                    }
                }
            }

            // This is null only when retryCounter is below 1; otherwise a call succeeded or the
            // last failure was rethrown.
            return result;
        }

        private void SaveToSql(List<DordaVia.Contracts.Data.Inventory.Replication.BarcodeMask> barcodeMasks)
        {
            for (int attempt = 1; attempt <= sqlRetryCounter; attempt++)
            {
                try
                {
                    importRepository.Save(barcodeMasks);
                    break; // successful - drop out of the loop
                }
                catch (Exception ex)
                {
                    if (attempt == sqlRetryCounter)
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
