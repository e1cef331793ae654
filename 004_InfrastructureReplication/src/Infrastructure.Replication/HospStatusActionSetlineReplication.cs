/*
 * Copies HospStatusActionSetline records from the POS service into the local import repository,
 * one batch per loop pass. Each response supplies the lastKey and maxKey sent with the next
 * request, and also the remaining count that ends the loop. SaveToSql writes each batch before
 * SaveLastKey records the position, and both calls retry on failure. A full replication empties
 * the local table after the first successful fetch. An incremental one continues from the stored
 * key.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;

namespace Infrastructure.Replication
{
	public class HospStatusActionSetlineReplication : BaseReplication
	{
		private HospStatusActionSetlineImportRepository importRepository;
		public HospStatusActionSetlineReplication()
		{
			importRepository = new HospStatusActionSetlineImportRepository();
		}

		public void Replicate(bool fullReplication, int batchSize = 100)
		{
			string lastKey = "";
			string maxKey = "";
			int counter = 0;
			int recordsRemaining = 0;
			int replicCount = 0;
			TotalCount = 0;
			if (!fullReplication)
			{
				// An incremental run starts from the stored key for this table. A full run keeps
				// the empty string.
				lastKey = GetLastKey(TableName.HospStatusActionSetline);
			}
			do
			{
				var response = ReplicateHospStatusActionSetline(batchSize, fullReplication, lastKey, maxKey);
				recordsRemaining = response.RecordsRemaining;
				lastKey = response.LastKey;
				maxKey = response.MaxKey;
				replicCount = replicCount + response.HospStatusActionSetlines.Count;
                if (counter == 0)
                {
                    TotalCount = recordsRemaining + replicCount;
                }
                if (fullReplication && counter == 0)
                {
                    DeleteAll();
                }
                SaveToSql(response.HospStatusActionSetlines);
				// The final argument is true only for the batch after which the service reports
				// zero records remaining.
				SaveLastKey(TableName.HospStatusActionSetline, fullReplication, lastKey, replicCount, TotalCount, ThreadId, recordsRemaining == 0);
				counter++;
			} while (recordsRemaining > 0 && counter < 200);
		}

        private ReplHospStatusActionSetlineResponse ReplicateHospStatusActionSetline(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS service = new POS();
            ReplHospStatusActionSetlineResponse response = null;
            // A failed request is retried at once with the same arguments. The exception from the
            // last allowed attempt is rethrown unchanged, so Replicate stops and SaveLastKey is
            // not called for that batch.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateHospStatusActionSetline(batchSize, fullReplication, lastKey, maxKey);
                }
                catch (Exception)
                {
                    if (i == retryCounter)
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }
            return response;
        }

        private void SaveToSql(List<HospStatusActionSetline> list)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(list);
                }
                catch (Exception)
                {
                    if (i == sqlRetryCounter)
                    {
                        throw;
                    }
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
