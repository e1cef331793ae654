// Stand-in for the Plugin.Settings package (Xamarin settings plugin): a key-value store kept in a file
// in the app's data folder, as the plugin keeps its values in the platform's preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        private class FileSettings : ISettings
        {
            private readonly object fileLock = new object();

            private static string FilePath
            {
                get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "Settings.json"); }
            }

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                lock (fileLock)
                {
                    string value;
                    if (!Read().TryGetValue(key, out value))
                        return defaultValue;
                    return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                lock (fileLock)
                {
                    var values = Read();
                    values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
                    Write(values);
                    return true;
                }
            }

            public void Remove(string key)
            {
                lock (fileLock)
                {
                    var values = Read();
                    if (values.Remove(key))
                        Write(values);
                }
            }

            private static Dictionary<string, string> Read()
            {
                if (!File.Exists(FilePath))
                    return new Dictionary<string, string>();
                return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
            }

            private static void Write(Dictionary<string, string> values)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }
    }
}
