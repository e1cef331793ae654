// Stand-in for the DordaVia back office: loads and saves its data file. The file is copied from the seed shipped beside
// this assembly on first use. A change through Change gives every added, changed or deleted (Del) replicated row the next
// replication counter, which is what delta replication hands out after a client's last key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DordaVia.Common.Util;
using DordaVia.Contracts.Data;

namespace DordaViaServicePCL.BackOffice
{
    public static class BackOfficeStore
    {
        public const string SeedFileName = "BackOfficeSeed.json";
        public const string DataFileName = "DordaViaBackOffice.json";

        private static readonly object sync = new object();

        public static string DataFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), DataFileName); }
        }

        public static T Read<T>(Func<BackOfficeData, T> read)
        {
            lock (sync)
            {
                return read(Load());
            }
        }

        public static void Change(Action<BackOfficeData> change)
        {
            Change(data => { change(data); return true; });
        }

        public static T Change<T>(Func<BackOfficeData, T> change)
        {
            lock (sync)
            {
                var data = Load();
                var before = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
                foreach (var row in ReplicatedRows(data))
                    before[row] = JsonText.Serialize(row);

                var result = change(data);

                foreach (var row in ReplicatedRows(data))
                {
                    string text;
                    if (!before.TryGetValue(row, out text) || text != JsonText.Serialize(row))
                        row.Rv = ++data.Counter;
                }
                Save(data);
                return result;
            }
        }

        private static BackOfficeData Load()
        {
            if (!File.Exists(DataFile))
            {
                var seedFile = Path.Combine(Path.GetDirectoryName(typeof(BackOfficeStore).Assembly.Location), SeedFileName);
                var seed = JsonText.Deserialize<BackOfficeData>(File.ReadAllText(seedFile));
                foreach (var row in ReplicatedRows(seed))
                    row.Rv = ++seed.Counter;
                Save(seed);
            }
            return JsonText.Deserialize<BackOfficeData>(File.ReadAllText(DataFile));
        }

        private static void Save(BackOfficeData data)
        {
            File.WriteAllText(DataFile, JsonText.Serialize(data));
        }

        private static IEnumerable<ReplRow> ReplicatedRows(BackOfficeData data)
        {
            return typeof(BackOfficeData).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && typeof(ReplRow).IsAssignableFrom(p.PropertyType.GetGenericArguments()[0]))
                .SelectMany(p => ((IEnumerable)p.GetValue(data)).Cast<ReplRow>())
                .ToList();
        }
    }
}
