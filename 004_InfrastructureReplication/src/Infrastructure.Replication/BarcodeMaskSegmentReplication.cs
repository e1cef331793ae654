/*
 * Replicates BarcodeMaskSegment records from the Inventory web service into the local import
 * repository, one batch per loop pass. Replicate asks ReplicateBarcodeMaskSegments for the batch
 * after lastKey, wipes the local table on the first pass of a full run, hands the batch to
 * SaveToSql, and records lastKey, the running count and the total through SaveLastKey. A delta run
 * begins from the key stored by an earlier run. Service calls and saves are each retried, and a
 * failure on the final attempt propagates to the caller and ends the run.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Replication
{
    public class BarcodeMaskSegmentReplication : BaseReplication
    {
        private BarcodeMaskSegmentImportRepository importRepository;

        public BarcodeMaskSegmentReplication()
        {
            importRepository = new BarcodeMaskSegmentImportRepository();
        }

        /// <summary>
        /// storeId and terminalId are forwarded unchanged on every request. TotalCount is reset so
        /// that a reused instance does not report the previous run's total.
        /// </summary>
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
                // The stored key is looked up under the TableName.BarcodeMaskSegment name, the
                // same name SaveLastKey writes below.
                lastKey = GetLastKey(TableName.BarcodeMaskSegment);
            }

            // do replication from last key
            do
            {
                DordaVia.Contracts.Data.Inventory.Replication.ReplBarcodeMaskSegmentResponse replResponse = ReplicateBarcodeMaskSegments(storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
                itemCountToReplicate = replResponse.RecordsRemaining;
                lastKey = replResponse.LastKey;
                maxKey = replResponse.MaxKey;
                // countSoFar is cumulative: after batches of 100 and 40 it is 140, and that value,
                // not the batch size, is saved as the record count.
                countSoFar = countSoFar + replResponse.BarcodeMaskSegments.Count;

                // get total count
                if (iteration == 0)
                {
                    // This runs on the first pass only; for example, 100 received plus 40
                    // remaining gives 140.
                    TotalCount = itemCountToReplicate + countSoFar;
                }

                if (fullReplication && iteration == 0)
                {
                    // A full run deletes once, on the first pass, so later passes add to the rows
                    // saved before them.
                    DeleteAll();
                }

                //store the data in SQL lite database
                SaveToSql(replResponse.BarcodeMaskSegments);

                // save the last key in sql
                SaveLastKey(TableName.BarcodeMaskSegment, fullReplication, lastKey, countSoFar, TotalCount, ThreadId, itemCountToReplicate == 0);
                // isFinal above is true only on the pass that reports 0 remaining. If the 200-pass
                // cap stops the loop first, the last saved status is not final.
                iteration++;
            }
            while (itemCountToReplicate > 0 && iteration < 200);
        }

        private DordaVia.Contracts.Data.Inventory.Replication.ReplBarcodeMaskSegmentResponse ReplicateBarcodeMaskSegments(string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // A fresh Inventory proxy serves this batch and is shared by up to retryCounter (3)
            // attempts made back to back.
            Inventory inventoryService = new Inventory();
            DordaVia.Contracts.Data.Inventory.Replication.ReplBarcodeMaskSegmentResponse result = null;
            for (int attempt = 1; attempt <= retryCounter; attempt++)
            {
                try
                {
                    result = inventoryService.ReplicateBarcodeMaskSegments(storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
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

            return result;
        }

        private void SaveToSql(List<DordaVia.Contracts.Data.Inventory.Replication.BarcodeMaskSegment> barcodeMaskSegments)
        {
            // The same list is saved up to sqlRetryCounter (2) times, and an exception on the last
            // attempt is rethrown.
            for (int attempt = 1; attempt <= sqlRetryCounter; attempt++)
            {
                try
                {
                    importRepository.Save(barcodeMaskSegments);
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
