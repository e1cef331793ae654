/*
 * Pulls item records for a store from the POS service in batches and saves them through the item
 * import repository. Each pass sends the previous response's lastKey and maxKey, adds the returned
 * item count to replicCount, and saves the batch before recording the key with SaveLastKey.
 * TotalCount comes from the first response as received plus remaining. A full replication clears
 * local items once the first batch is in hand.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;

namespace Infrastructure.Replication
{
	public class ItemReplication : BaseReplication
	{
		private ItemImportRepository importRepository;
		public ItemReplication()
		{
			importRepository = new ItemImportRepository();
		}

		/// <summary>
		/// Stops when the service reports 0 remaining or after 200 passes. With 100 items per
		/// batch, that cap is 20,000 items per call.
		/// </summary>
		public void Replicate(string storeId, bool fullReplication, int batchSize = 100)
		{
			string lastKey = "";
			string maxKey = "";
			int counter = 0;
			int recordsRemaining = 0;
			int replicCount = 0;
			TotalCount = 0;
			if (!fullReplication)
			{
				lastKey = GetLastKey(TableName.Item);
			}
			do
			{
				var response = ReplicateItems(storeId, batchSize, fullReplication, lastKey, maxKey);
				recordsRemaining = response.RecordsRemaining;
				lastKey = response.LastKey;
				maxKey = response.MaxKey;
				replicCount = replicCount + response.Items.Count;
                // With 100 items returned and 900 reported remaining on the first pass, TotalCount
                // becomes 1,000.
                if (counter == 0)
                {
                    TotalCount = recordsRemaining + replicCount;
                }
                if (fullReplication && counter == 0)
                {
                    // Runs before the first SaveToSql, so the first batch is written into an empty
                    // table.
                    DeleteAll();
                }
                SaveToSql(response.Items);
				SaveLastKey(TableName.Item, fullReplication, lastKey, replicCount, TotalCount, ThreadId, recordsRemaining == 0);
				counter++;
			} while (recordsRemaining > 0 && counter < 200);
		}

        private ReplItemResponse ReplicateItems(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS service = new POS();
            ReplItemResponse response = null;
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateItems(storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<Item> items)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    // Save receives the whole batch list in one call. A failure retries the
                    // complete list, up to sqlRetryCounter attempts.
                    importRepository.Save(items);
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
