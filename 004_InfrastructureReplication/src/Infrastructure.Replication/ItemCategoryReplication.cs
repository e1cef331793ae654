/*
 * Loads item categories for one store from the POS service into the local import repository, in
 * batches. Replicate passes storeId, batchSize and the current keys to ReplicateItemCategories. It
 * saves each returned list through SaveToSql and records progress with SaveLastKey. The loop
 * continues while records remain, up to 200 passes. Full replication starts from an empty key and
 * clears stored categories after the first fetch.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.POS;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;

namespace Infrastructure.Replication
{
	public class ItemCategoryReplication : BaseReplication
	{
		private ItemCategoriesImportRepository importRepository;
		public ItemCategoryReplication()
		{
			importRepository = new ItemCategoriesImportRepository();
		}

		/// <summary>
		/// storeId is forwarded to every service request without change. The stored key is read by
		/// table name only, not per store.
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
				lastKey = GetLastKey(TableName.ItemCategory);
			}
			do
			{
				var response = ReplicateItemCategories(storeId, batchSize, fullReplication, lastKey, maxKey);
				recordsRemaining = response.RecordsRemaining;
				lastKey = response.LastKey;
				maxKey = response.MaxKey;
				// The count adds the size of each returned list. For example, three passes of 100,
				// 100 and 40 give 240.
				replicCount = replicCount + response.ItemCategories.Count;
                if (counter == 0)
                {
                    TotalCount = recordsRemaining + replicCount;
                }
                if (fullReplication && counter == 0)
                {
                    DeleteAll();
                }
                SaveToSql(response.ItemCategories);
				// Progress is recorded after every batch, not just at the end. The final flag
				// becomes true when RecordsRemaining is 0.
				SaveLastKey(TableName.ItemCategory, fullReplication, lastKey, replicCount, TotalCount, ThreadId, recordsRemaining == 0);
				counter++;
			} while (recordsRemaining > 0 && counter < 200);
		}

        private ReplItemCategoryResponse ReplicateItemCategories(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS service = new POS();
            ReplItemCategoryResponse response = null;
            // Up to retryCounter attempts are made. Earlier exceptions are discarded and only the
            // last one is rethrown.
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateItemCategories(storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ItemCategory> itemCategories)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(itemCategories);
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
