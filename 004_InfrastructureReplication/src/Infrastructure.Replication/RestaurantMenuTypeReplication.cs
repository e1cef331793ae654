/*
 * Replicates restaurant menu types for a store from the POS service into the local import table.
 * Replicate repeats fetch, save and key bookkeeping until the service reports nothing remaining or
 * 200 batches have run. Its helpers add retries around the service call and the local save. With
 * fullReplication false it starts from the key stored under TableName.RestaurantMenuType by an
 * earlier run.
 */
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class RestaurantMenuTypeReplication : BaseReplication
    {
        private RestaurantMenuTypeImportRepository importRepository;

        public RestaurantMenuTypeReplication()
        {
            importRepository = new RestaurantMenuTypeImportRepository();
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
                lastKey = GetLastKey(TableName.RestaurantMenuType);
            }

            do
            {
                ReplRestaurantMenuTypeResponse result = ReplicateRestaurantMenuType(storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = result.RecordsRemaining;
                lastKey = result.LastKey;
                maxKey = result.MaxKey;
                recordCount = recordCount + result.RestaurantMenuTypes.Count;

                if (batch == 0)
                {
                    TotalCount = recordsRemaining + recordCount;
                }

                if (fullReplication && batch == 0)
                {
                    DeleteAll();
                }

                SaveToSql(result.RestaurantMenuTypes);
                SaveLastKey(TableName.RestaurantMenuType, fullReplication, lastKey, recordCount, TotalCount, ThreadId, (recordsRemaining == 0));
                batch++;
            }
            while (recordsRemaining > 0 && batch < 200);
        }

        /// <summary>
        /// Attempts run from 1 to retryCounter, and a failure before the last is swallowed so the
        /// next attempt starts immediately. With retryCounter zero or less the loop never runs and
        /// null comes back, so Replicate throws when reading RecordsRemaining.
        /// </summary>
        private ReplRestaurantMenuTypeResponse ReplicateRestaurantMenuType(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS posService = new POS();
            ReplRestaurantMenuTypeResponse result = null;

            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    result = posService.ReplicateRestaurantMenuType(storeId, batchSize, fullReplication, lastKey, maxKey);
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

        /// <summary>
        /// Retries the same list up to sqlRetryCounter times. Only the final failure propagates,
        /// and it aborts Replicate before the key for this batch is saved.
        /// </summary>
        private void SaveToSql(List<RestaurantMenuType> list)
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
