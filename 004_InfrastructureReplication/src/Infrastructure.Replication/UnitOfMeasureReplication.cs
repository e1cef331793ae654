/*
 * Replicates unit of measure records from the POS web service into a local SQLite import table in
 * batches, without a store filter. Replicate keeps the server's paging keys between batches,
 * clears the table once on a full run, saves each batch with retries and records progress through
 * SaveLastKey after every batch. Fetch failures are retried with a pause, and save failures are
 * retried immediately.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;

namespace Infrastructure.Replication
{
    public class UnitOfMeasureReplication : BaseReplication
    {
        private UnitOfMeasureImportRepository importRepository;

        public UnitOfMeasureReplication()
        {
            importRepository = new UnitOfMeasureImportRepository();
        }

        /// <summary>
        /// Returns when the server reports zero remaining or after 200 batches.
        /// </summary>
        public void Replicate(bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int records = 0;

            TotalCount = 0;

            // Incremental runs resume from the stored key; full runs start from the default key.
            if (!fullReplication)
                lastKey = GetLastKey(TableName.UnitOfMeasure);

            do
            {
                ReplUnitOfMeasureResponse response = ReplicateUnitOfMeasure(batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                // The cumulative count is what SaveLastKey receives, for example 300 after three
                // full batches of 100.
                records += response.UnitOfMeasures.Count;

                // The total is set once: received plus remaining on the first batch.
                if (loopCounter == 0)
                    TotalCount = recordsRemaining + records;

                // Clearing happens after the first successful fetch, so an unreachable service
                // leaves local data untouched.
                if (fullReplication && loopCounter == 0)
                    DeleteAll();

                SaveToSql(response.UnitOfMeasures);
                SaveLastKey(TableName.UnitOfMeasure, fullReplication, lastKey, records, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;
            }
            while (recordsRemaining > 0 && loopCounter < 200);
        }

        private ReplUnitOfMeasureResponse ReplicateUnitOfMeasure(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            DordaViaServicePCL.POS service = new DordaViaServicePCL.POS();
            
            ReplUnitOfMeasureResponse response = null;
            // Up to retryCounter attempts, with LongWait after each failure. The final exception
            // is rethrown.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateUnitOfMeasure(batchSize, fullReplication, lastKey, maxKey);
                }
                catch (Exception ex)
                {
                    if (i == retryCounter)
                        throw ex;

                    BaseReplication.LongWait();
                    continue;
                }
                break;
            }
            return response;
        }

        private void SaveToSql(List<UnitOfMeasure> unitOfMeasures)
        {
            // Save retries run back to back, up to sqlRetryCounter times.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(unitOfMeasures);
                }
                catch (Exception ex)
                {
                    if (i == sqlRetryCounter)
                        throw ex;

                    continue;
                }
                break;
            }
        }

        private void DeleteAll()
        {
            importRepository.DeleteAll();
        }

    }
}
