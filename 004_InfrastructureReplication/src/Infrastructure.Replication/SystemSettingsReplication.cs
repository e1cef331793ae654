/*
 * Refreshes the local system settings table from the POS web service, always as a full
 * replacement. Replicate fetches with retries, empties the table on the first pass, saves each
 * batch with retries and records progress through SaveLastKey. Unlike the other replication
 * classes, it takes no store, batch size or stored key.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;

namespace Infrastructure.Replication
{
    public class SystemSettingsReplication : BaseReplication
    {
        private SystemSettingsImportRepository importRepository;

        public SystemSettingsReplication()
        {
            importRepository = new SystemSettingsImportRepository();
        }

        public void Replicate()
        {
            string lastKey = "";
            string maxKey = "";
            int loopCounter = 0;
            int recordsRemaining = 0;
            int records = 0;

            TotalCount = 0;

            do
            {
                // The fetch sends no key, batch size or store, so every iteration makes the same
                // request.
                ReplSystemSettingsResponse response = ReplicateSystemSettings();

                recordsRemaining = response.RecordsRemaining;
                lastKey = response.LastKey;
                maxKey = response.MaxKey;
                records += response.SystemSettings.Count;

                // TotalCount comes from the first response: received records plus the server's
                // remaining count.
                if (loopCounter == 0)
                    TotalCount = recordsRemaining + records;

                // The delete is unconditional on the first pass because this table is always fully
                // replaced.
                if (loopCounter == 0)
                    DeleteAll();

                SaveToSql(response.SystemSettings);
                // The full flag is always true here; lastKey and the cumulative count are taken
                // from the response.
                SaveLastKey(TableName.SystemSettings, true, lastKey, records, TotalCount, ThreadId, recordsRemaining == 0);

                loopCounter++;
            }
            while (recordsRemaining > 0 && loopCounter < 200);
        }

        private ReplSystemSettingsResponse ReplicateSystemSettings()
        {
            DordaViaServicePCL.POS service = new DordaViaServicePCL.POS();
            
            ReplSystemSettingsResponse response = null;
            // Retries the service call up to retryCounter times with LongWait in between, and
            // rethrows the last failure.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateSystemSettings();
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

        private void SaveToSql(List<SystemSettings> settings)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(settings);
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
