/*
 * Replicates staff records for one store from the POS service into the local staff import table in
 * batches. Replicate pages with the keys each response returns and calls DeleteAll before the
 * first save of a full run. It writes each batch through SaveToSql and records progress with
 * SaveLastKey under TableName.Staff. The fetch and the save each retry on failure.
 */
using DordaVia.Contracts.Data.POS;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using System;
using System.Collections.Generic;

namespace Infrastructure.Replication
{
    public class StaffReplication : BaseReplication
    {
        private StaffImportRepository importRepository;

        public StaffReplication()
        {
            importRepository = new StaffImportRepository();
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
                // Only an incremental run reads a stored key; a full run starts from an empty key.
                lastKey = GetLastKey(TableName.Staff);
            }

            do
            {
                ReplStaffResponse result = ReplicateStaff(storeId, batchSize, fullReplication, lastKey, maxKey);

                recordsRemaining = result.RecordsRemaining;
                lastKey = result.LastKey;
                maxKey = result.MaxKey;
                recordCount = recordCount + result.Staff.Count;

                if (batch == 0)
                {
                    TotalCount = recordsRemaining + recordCount;
                }

                if (fullReplication && batch == 0)
                {
                    DeleteAll();
                }

                SaveToSql(result.Staff);
                // Called after the batch is saved, so the stored key never runs ahead of the saved
                // data. The final argument is true only for the batch that leaves no records
                // remaining, and it is false on every batch if the loop stops at the 200-batch
                // limit.
                SaveLastKey(TableName.Staff, fullReplication, lastKey, recordCount, TotalCount, ThreadId, (recordsRemaining == 0));
                batch++;
            }
            while (recordsRemaining > 0 && batch < 200);
        }

        private ReplStaffResponse ReplicateStaff(string storeId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            POS posService = new POS();
            ReplStaffResponse result = null;

            for (int i = 1; i <= retryCounter; i++)
            {
                try
                {
                    result = posService.ReplicateStaff(storeId, batchSize, fullReplication, lastKey, maxKey);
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

        private void SaveToSql(List<Staff> staff)
        {
            for (int i = 1; i <= sqlRetryCounter; i++)
            {
                try
                {
                    importRepository.Save(staff);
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
