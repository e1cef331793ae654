/*
 * Copies HospStandardText records from the POS web service into the local import repository in
 * batches, recording progress after each one. Replicate calls ReplicateHospStandardText for each
 * batch, deletes local rows once on the first pass of a full run, stores the batch through
 * SaveToSql, and saves the new lastKey and counts through SaveLastKey. A delta run starts from the
 * key an earlier run stored under TableName.HospStandardText. Fetch and save failures are retried
 * and rethrown on the last attempt.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Replication
{
    public class HospStandardTextReplication : BaseReplication
    {
        private HospStandardTextImportRepository importRepository;

        public HospStandardTextReplication()
        {
            importRepository = new HospStandardTextImportRepository();
        }

        public void Replicate(string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int iteration = 0;
            int itemCountToReplicate = 0;
            int countSoFar = 0;
            // TotalCount is reset here and set again from the first response.
            TotalCount = 0;

            if (!fullReplication)
            {
                lastKey = GetLastKey(TableName.HospStandardText);
            }

            // do replication from last key
            do
            {
                // The keys sent are the ones the previous response returned.
                DordaVia.Contracts.Data.POS.ReplHospStandardTextResponse replResponse = ReplicateHospStandardText(batchSize, fullReplication, lastKey, maxKey);
                itemCountToReplicate = replResponse.RecordsRemaining;
                lastKey = replResponse.LastKey;
                maxKey = replResponse.MaxKey;
                countSoFar = countSoFar + replResponse.HospStandardTexts.Count;

                // get total count
                if (iteration == 0)
                {
                    // For example, 100 texts and RecordsRemaining 50 give TotalCount 150, which is
                    // reached after two passes.
                    TotalCount = itemCountToReplicate + countSoFar;
                }

                if (fullReplication && iteration == 0)
                {
                    // This runs after a successful first fetch, so a fetch that fails on every
                    // attempt leaves local rows untouched.
                    DeleteAll();
                }

                //store the data in SQL lite database
                SaveToSql(replResponse.HospStandardTexts);

                // save the last key in sql
                SaveLastKey(TableName.HospStandardText, fullReplication, lastKey, countSoFar, TotalCount, ThreadId, itemCountToReplicate == 0);
                // The loop ends on the pass that reports 0 remaining, which was saved as final, or
                // after 200 passes.
                iteration++;
            }
            while (itemCountToReplicate > 0 && iteration < 200);
        }

        private DordaVia.Contracts.Data.POS.ReplHospStandardTextResponse ReplicateHospStandardText(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // A proxy is created per batch, and attempts repeat at once, at most retryCounter
            // times.
            POS posService = new POS();
            DordaVia.Contracts.Data.POS.ReplHospStandardTextResponse result = null;
            for (int attempt = 1; attempt <= retryCounter; attempt++)
            {
                try
                {
                    result = posService.ReplicateHospStandardText(batchSize, fullReplication, lastKey, maxKey);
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

            // This is null only if retryCounter is below 1; otherwise a call succeeded or the last
            // failure was rethrown.
            return result;
        }

        private void SaveToSql(List<DordaVia.Contracts.Data.POS.HospStandardText> items)
        {
            // The same list is retried, up to sqlRetryCounter attempts.
            for (int attempt = 1; attempt <= sqlRetryCounter; attempt++)
            {
                try
                {
                    importRepository.Save(items);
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
