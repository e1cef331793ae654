/*
 * Brings Currency records from the POS web service into the local import repository a batch at a
 * time, recording progress after each batch. Replicate drives the passes: ReplicateCurrency
 * fetches a batch with retries, SaveToSql stores it with retries, and SaveLastKey in the base
 * class keeps the last key and counts for the next delta run. On a full run, the local rows are
 * deleted once, between the first fetch and the first save.
 */
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Infrastructure.Replication
{
    public class CurrencyReplication : BaseReplication
    {
        private CurrencyImportRepository importRepository;

        public CurrencyReplication()
        {
            importRepository = new CurrencyImportRepository();
        }

        /// <summary>
        /// With the default batchSize of 100, 250 currencies take three passes of 100, 100 and 50.
        /// </summary>
        public void Replicate(bool fullReplication, int batchSize = 100)
        {
            string lastKey = "";
            string maxKey = "";
            int iteration = 0;
            int itemCountToReplicate = 0;
            int countSoFar = 0;
            TotalCount = 0;

            if (!fullReplication)
            {
                // A delta run resumes after the key stored for TableName.Currency.
                lastKey = GetLastKey(TableName.Currency);
            }

            // do replication from last key
            do
            {
                DordaVia.Contracts.Data.POS.ReplCurrencyResponse replResponse = ReplicateCurrency(batchSize, fullReplication, lastKey, maxKey);
                itemCountToReplicate = replResponse.RecordsRemaining;
                lastKey = replResponse.LastKey;
                maxKey = replResponse.MaxKey;
                // This is a running total across passes; in the three-pass example it goes 100,
                // 200, 250.
                countSoFar = countSoFar + replResponse.Currencies.Count;

                // get total count
                if (iteration == 0)
                {
                    // RecordsRemaining 150 on the first pass plus that pass's 100 gives TotalCount
                    // 250.
                    TotalCount = itemCountToReplicate + countSoFar;
                }
                if (fullReplication && iteration == 0)
                {
                    // This is skipped on a delta run, so a delta run never clears the table.
                    DeleteAll();
                }
                //store the data in SQL lite database
                SaveToSql(replResponse.Currencies);

                // save the last key in sql
                SaveLastKey(TableName.Currency, fullReplication, lastKey, countSoFar, TotalCount, ThreadId, itemCountToReplicate == 0);
                // The final status (itemCountToReplicate == 0) is written on the third pass of the
                // example, after which the loop stops.
                iteration++;
            }
            while (itemCountToReplicate > 0 && iteration < 200);
        }

        private DordaVia.Contracts.Data.POS.ReplCurrencyResponse ReplicateCurrency(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // A fresh proxy is created per call and shared by its back-to-back attempts.
            POS posService = new POS();
            DordaVia.Contracts.Data.POS.ReplCurrencyResponse result = null;
            for (int attempt = 1; attempt <= retryCounter; attempt++)
            {
                try
                {
                    result = posService.ReplicateCurrency(batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<DordaVia.Contracts.Data.POS.Currency> currencies)
        {
            // The same list is saved, up to sqlRetryCounter attempts.
            for (int attempt = 1; attempt <= sqlRetryCounter; attempt++)
            {
                try
                {
                    importRepository.Save(currencies);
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
