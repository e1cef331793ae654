// Stand-in for Android's shared preferences behind Mono.Android's ISharedPreferences: as on a device, each named
// file is shared_prefs/<name>.xml (Android's own format) in the app's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    internal sealed class SharedPreferences : ISharedPreferences
    {
        private static readonly object FileLock = new object();

        private readonly string path;

        internal SharedPreferences(string name)
        {
            var dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            path = Path.Combine(dataFolder, "shared_prefs", name + ".xml");
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return Get(key, "boolean", defValue, bool.Parse);
        }

        public string GetString(string key, string defValue)
        {
            return Get(key, "string", defValue, value => value);
        }

        public int GetInt(string key, int defValue)
        {
            return Get(key, "int", defValue, value => int.Parse(value, CultureInfo.InvariantCulture));
        }

        public long GetLong(string key, long defValue)
        {
            return Get(key, "long", defValue, value => long.Parse(value, CultureInfo.InvariantCulture));
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private T Get<T>(string key, string type, T defValue, Func<string, T> parse)
        {
            // Every read loads and parses the whole file, whereas Android keeps the preferences in
            // memory after the first load.
            if (!Load().TryGetValue(key, out var entry))
            {
                return defValue;
            }
            if (entry.Type != type)
            {
                // A stored value of another type throws InvalidCastException here, where Android
                // throws Java's ClassCastException.
                throw new InvalidCastException($"Preference {key} is a {entry.Type}, not a {type}");
            }
            return parse(entry.Value);
        }

        private Dictionary<string, (string Type, string Value)> Load()
        {
            lock (FileLock)
            {
                if (!File.Exists(path))
                {
                    return new Dictionary<string, (string, string)>();
                }
                return XDocument.Load(path).Root.Elements().ToDictionary(
                    e => (string)e.Attribute("name"),
                    e => (e.Name.LocalName, e.Name.LocalName == "string" ? e.Value : (string)e.Attribute("value")));
            }
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences preferences;
            private readonly Dictionary<string, (string Type, string Value)> changes = new Dictionary<string, (string, string)>();
            private readonly List<string> removals = new List<string>();

            internal Editor(SharedPreferences preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                changes[key] = ("boolean", value ? "true" : "false");
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                // A null value is written as an empty string element and read back as an empty
                // string, whereas Android's commit removes a key put with null.
                changes[key] = ("string", value);
                return this;
            }

            public ISharedPreferencesEditor PutInt(string key, int value)
            {
                changes[key] = ("int", value.ToString(CultureInfo.InvariantCulture));
                return this;
            }

            public ISharedPreferencesEditor PutLong(string key, long value)
            {
                changes[key] = ("long", value.ToString(CultureInfo.InvariantCulture));
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                removals.Add(key);
                return this;
            }

            public bool Commit()
            {
                lock (FileLock)
                {
                    var entries = preferences.Load();
                    // All removals run before all puts, so a key both removed and put in one
                    // editor always ends up put; Android lets the later call for that key win.
                    removals.ForEach(key => entries.Remove(key));
                    foreach (var change in changes)
                    {
                        entries[change.Key] = change.Value;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(preferences.path));
                    new XDocument(new XElement("map", entries.Select(e => e.Value.Type == "string"
                        ? new XElement("string", new XAttribute("name", e.Key), e.Value.Value)
                        : new XElement(e.Value.Type, new XAttribute("name", e.Key), new XAttribute("value", e.Value.Value)))))
                        .Save(preferences.path);
                }
                // Always true; a failed write throws instead, where Android's Commit returns
                // false.
                return true;
            }
        }
    }
}
