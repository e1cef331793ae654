/*
 * Pulls HospStatusActionSet records from the POS web service in batches and stores them in the
 * local import repository. Replicate drives the loop: each pass fetches one batch through
 * ReplicateHospStatusActionSet, stores it through SaveToSql and records progress with SaveLastKey.
 * A full run starts from an empty key and clears the local table once the first batch has arrived.
 * An incremental run resumes from the key returned by GetLastKey.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;

namespace Infrastructure.Replication
{
	public class HospStatusActionSetReplication : BaseReplication
	{
		private HospStatusActionSetImportRepository importRepository;
		public HospStatusActionSetReplication()
		{
			importRepository = new HospStatusActionSetImportRepository();
		}

		/// <summary>
		/// Loops until the service reports no records remaining or 200 batches have been handled.
		/// If every batch holds the default 100 records, one call stops after 20,000 records even
		/// when more remain.
		/// </summary>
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
				lastKey = GetLastKey(TableName.HospStatusActionSet);
			}
			do
			{
				var response = ReplicateHospStatusActionSet(batchSize, fullReplication, lastKey, maxKey);
				recordsRemaining = response.RecordsRemaining;
				lastKey = response.LastKey;
				maxKey = response.MaxKey;
				replicCount = replicCount + response.HospStatusActionSets.Count;
                // TotalCount is set from the first response only. For example, if the first batch
                // has 100 records and reports 250 remaining, TotalCount is 350, while replicCount
                // grows 100, 200, 300, 350 over the passes.
                if (counter == 0)
                {
                    TotalCount = recordsRemaining + replicCount;
                }
                // The delete runs after the first fetch has succeeded and before its save, so if
                // the first request fails, the existing local rows stay in place.
                if (fullReplication && counter == 0)
                {
                    DeleteAll();
                }
                SaveToSql(response.HospStatusActionSets);
				SaveLastKey(TableName.HospStatusActionSet, fullReplication, lastKey, replicCount, TotalCount, ThreadId, recordsRemaining == 0);
				counter++;
			} while (recordsRemaining > 0 && counter < 200);
		}

        private ReplHospStatusActionSetResponse ReplicateHospStatusActionSet(int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS service = new POS();
            ReplHospStatusActionSetResponse response = null;
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateHospStatusActionSet(batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<HospStatusActionSet> list)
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
