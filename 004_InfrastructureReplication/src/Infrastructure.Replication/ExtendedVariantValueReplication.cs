/*
 * Replicates ExtendedVariantValue records for one store from the POS web service into the local
 * import repository. Replicate fetches one batch per pass through ReplicateExtendedVariantValues,
 * clears the local table once at the start of a full run, saves the batch through SaveToSql, and
 * records lastKey and counts through SaveLastKey, stopping when the service reports nothing
 * remaining. A delta run resumes from the key an earlier run saved. The fetch is retried up to
 * retryCounter times and the save up to sqlRetryCounter times.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Replication
{
    public class ExtendedVariantValueReplication : BaseReplication
    {
        private ExtendedVariantValueImportRepository importRepository;

        public ExtendedVariantValueReplication()
        {
            importRepository = new ExtendedVariantValueImportRepository();
        }

        public void Replicate(string storeId, bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int iteration = 0;
            int itemCountToReplicate = 0;
            int countSoFar = 0;
            // This is reset so that the total from a previous call on the same instance is not
            // reported while this run starts.
            TotalCount = 0;

            if (!fullReplication)
            {
                // Full runs skip this, so a stored key has no effect on them.
                lastKey = GetLastKey(TableName.ExtendedVariantValue);
            }

            // do replication from last key
            do
            {
                // Keys from this response feed the next pass, and the batch itself is in the
                // ExtendedVariantValue list.
                DordaVia.Contracts.Data.POS.ReplExtendedVariantValuesResponse replResponse = ReplicateExtendedVariantValues(storeId, batchSize, fullReplication, lastKey, maxKey);
                itemCountToReplicate = replResponse.RecordsRemaining;
                lastKey = replResponse.LastKey;
                maxKey = replResponse.MaxKey;
                countSoFar = countSoFar + replResponse.ExtendedVariantValue.Count;

                // get total count
                if (iteration == 0)
                {
                    // For example, 100 values with 300 remaining give 400, which stays fixed while
                    // countSoFar climbs to 400.
                    TotalCount = itemCountToReplicate + countSoFar;
                }

                if (fullReplication && iteration == 0)
                {
                    // On a full run this happens once, after the first batch arrives and before
                    // any batch is saved.
                    DeleteAll();
                }
                //store the data in SQL lite database
                SaveToSql(replResponse.ExtendedVariantValue);

                // save the last key in sql
                SaveLastKey(TableName.ExtendedVariantValue, fullReplication, lastKey, countSoFar, TotalCount, ThreadId, itemCountToReplicate == 0);
                // Each pass has written its status by this point. A pass with 0 remaining was
                // written as final and ends the loop; otherwise the loop ends at 200 passes.
                iteration++;
            }
            while (itemCountToReplicate > 0 && iteration < 200);
        }

        private DordaVia.Contracts.Data.POS.ReplExtendedVariantValuesResponse ReplicateExtendedVariantValues(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // Each batch gets its own proxy, and attempts run back to back.
            POS posService = new POS();
            DordaVia.Contracts.Data.POS.ReplExtendedVariantValuesResponse result = null;
            for (int attempt = 1; attempt <= retryCounter; attempt++)
            {
                try
                {
                    result = posService.ReplicateExtendedVariantValues(storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<DordaVia.Contracts.Data.POS.ExtendedVariantValue> extendedVariantValues)
        {
            // The same values are saved again after a failed attempt, up to sqlRetryCounter times
            // in total.
            for (int attempt = 1; attempt <= sqlRetryCounter; attempt++)
            {
                try
                {
                    importRepository.Save(extendedVariantValues);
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
