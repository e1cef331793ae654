// Stand-in for the DordaVia back office: hands out replicated rows a batch at a time. Keys are replication counters:
// a batch holds at most batchSize rows (0 means all) with a counter above lastKey and up to maxKey, in counter order.
// maxKey is fixed on a run's first call to the table's highest counter and echoed back by the client, so rows changed
// during a run wait for the next one. A full run leaves deleted rows out (the client empties the table first); a delta
// run sends them with Del. The last batch's LastKey is maxKey, the point a later delta run goes on from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DordaVia.Contracts.Data;

namespace DordaViaServicePCL.BackOffice
{
    internal static class Replicator
    {
        public static List<T> Batch<T>(Func<BackOfficeData, List<T>> table, ReplResponse response, int batchSize, bool fullReplication, string lastKey, string maxKey, Func<T, bool> belongs = null)
            where T : ReplRow
        {
            var rows = BackOfficeStore.Read(table).Where(r => belongs == null || belongs(r)).ToList();
            long last = ParseKey(lastKey);
            long max = string.IsNullOrEmpty(maxKey) ? rows.Select(r => r.Rv).DefaultIfEmpty(0).Max() : ParseKey(maxKey);

            var pending = rows.Where(r => r.Rv > last && r.Rv <= max && !(fullReplication && r.Del)).OrderBy(r => r.Rv).ToList();
            var batch = batchSize > 0 ? pending.Take(batchSize).ToList() : pending;

            response.RecordsRemaining = pending.Count - batch.Count;
            response.MaxKey = max.ToString(CultureInfo.InvariantCulture);
            response.LastKey = (response.RecordsRemaining > 0 ? batch[batch.Count - 1].Rv : Math.Max(last, max)).ToString(CultureInfo.InvariantCulture);
            return batch;
        }

        private static long ParseKey(string key)
        {
            long value;
            return long.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
