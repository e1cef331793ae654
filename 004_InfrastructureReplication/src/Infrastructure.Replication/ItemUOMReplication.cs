/*
 * Replicates item units of measure for a store and terminal into the local import repository.
 * Unlike the other tables here, it uses the Inventory service's ReplicateUnitOfMeasure call and
 * Inventory replication contracts. Replicate loops over batches, carrying lastKey and maxKey
 * between requests. It saves each batch and then calls SaveLastKey. Full runs start with no key
 * and delete local rows after the first response.
 */
using System;
using System.Collections.Generic;
using DordaVia.Contracts.Data.Inventory.Replication;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using DordaViaServicePCL;

namespace Infrastructure.Replication
{
	public class ItemUOMReplication : BaseReplication
	{
		private ItemUOMImportRepository importRepository;
		public ItemUOMReplication()
		{
			importRepository = new ItemUOMImportRepository();
		}

		/// <summary>
		/// Both storeId and terminalId are sent with every request. The stored key is looked up by
		/// TableName.ItemUOM alone.
		/// </summary>
		public void Replicate(string storeId, string terminalId, bool fullReplication, int batchSize = 100)
		{
			string lastKey = "";
			string maxKey = "";
			int counter = 0;
			int recordsRemaining = 0;
			int replicCount = 0;
			TotalCount = 0;
			if (!fullReplication)
			{
				lastKey = GetLastKey(TableName.ItemUOM);
			}
			do
			{
				var response = ReplicateItemUOM(storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
				recordsRemaining = response.RecordsRemaining;
				lastKey = response.LastKey;
				maxKey = response.MaxKey;
				replicCount = replicCount + response.ItemUOMs.Count;
                if (counter == 0)
                {
                    TotalCount = recordsRemaining + replicCount;
                }
                // For a full run, the local rows are removed only after the server has answered
                // once, and are then refilled batch by batch.
                if (fullReplication && counter == 0)
                {
                    DeleteAll();
                }
                SaveToSql(response.ItemUOMs);
				SaveLastKey(TableName.ItemUOM, fullReplication, lastKey, replicCount, TotalCount, ThreadId, recordsRemaining == 0);
				counter++;
			} while (recordsRemaining > 0 && counter < 200);
		}

        private ReplItemUOMResponse ReplicateItemUOM(string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            // An Inventory client, not a POS client, is created for each batch request and reused
            // across its retries.
            Inventory service = new Inventory();
            ReplItemUOMResponse response = null;
            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    response = service.ReplicateUnitOfMeasure(storeId, terminalId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<ItemUOM> itemUOMs)
        {
            // Each attempt saves the full batch. After sqlRetryCounter failures, the exception
            // propagates and the loop in Replicate ends.
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(itemUOMs);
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
