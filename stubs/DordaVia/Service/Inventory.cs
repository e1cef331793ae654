// Stand-in for the DordaVia back-office service client library: the Inventory service proxy, answered in-process by the
// back office (DordaViaServicePCL.BackOffice): barcode masks and item units of measure for replication.
using DordaVia.Contracts.Data.Inventory.Replication;
using DordaViaServicePCL.BackOffice;

namespace DordaViaServicePCL
{
    public class Inventory
    {
        public ReplBarcodeMaskResponse ReplicateBarcodeMasks(string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplBarcodeMaskResponse();
            response.BarcodeMasks = Replicator.Batch(d => d.BarcodeMasks, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplBarcodeMaskSegmentResponse ReplicateBarcodeMaskSegments(string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplBarcodeMaskSegmentResponse();
            response.BarcodeMaskSegments = Replicator.Batch(d => d.BarcodeMaskSegments, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }

        public ReplItemUOMResponse ReplicateUnitOfMeasure(string storeId, string terminalId, int batchSize, bool fullReplication, string lastKey, string maxKey)
        {
            var response = new ReplItemUOMResponse();
            response.ItemUOMs = Replicator.Batch(d => d.ItemUOMs, response, batchSize, fullReplication, lastKey, maxKey);
            return response;
        }
    }
}
