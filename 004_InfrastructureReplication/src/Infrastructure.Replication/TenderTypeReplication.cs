/*
 * Replicates tender type records from the POS web service into a local SQLite import table in
 * batches, without a store filter. Replicate alternates a retried fetch, a retried local save and
 * a SaveLastKey progress record until the server reports no records remaining. A full run first
 * clears the local table, while an incremental run starts from the stored key.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;

namespace Infrastructure.Replication
{
    public class TenderTypeReplication : BaseReplication
    {
        private TenderTypeImportRepository importRepository;

        public TenderTypeReplication()
        {
            importRepository = new TenderTypeImportRepository();
        }

        public void Replicate(bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int records = 0;

            TotalCount = 0;

            // Only incremental runs read the saved key; a full run requests from its default
            // starting key.
            if (!fullReplication)
                lastKey = GetLastKey(TableName.TenderType);

            do
            {
                ReplTenderTypeResponse response = ReplicateTenderType(batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                // The maximum key from the server is sent back with every later request in the
                // same run.
                maxKey = response.MaxKey;
                records += response.TenderTypes.Count;

                // Example: a first batch of 100 with 40 remaining sets TotalCount to 140. Later
                // batches do not change it.
                if (loopCounter == 0)
                    TotalCount = recordsRemaining + records;

                // Clearing waits for the first successful response, so network failures on the
                // first call keep the old rows.
                if (fullReplication && loopCounter == 0)
                    DeleteAll();

                SaveToSql(response.TenderTypes);
                // The completion flag passed here is true only on the batch after which the server
                // reports zero remaining.
                SaveLastKey(TableName.TenderType, fullReplication, lastKey, records, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;
            }
            while (recordsRemaining > 0 && loopCounter < 200);
        }

        private ReplTenderTypeResponse ReplicateTenderType(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            DordaViaServicePCL.POS service = new DordaViaServicePCL.POS();
            
            ReplTenderTypeResponse response = null;
            // Retries up to retryCounter times, calling LongWait between failures, and rethrows
            // the final exception.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateTenderType(batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ReplTenderType> tenderTypes)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(tenderTypes);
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
