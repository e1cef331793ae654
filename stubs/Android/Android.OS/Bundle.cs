// Stand-in for Mono.Android's Android.OS.Bundle: a map of named values (intent extras, fragment arguments, saved state).
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        /// <summary>
        /// Keys must not be null here, since Dictionary throws on a null key; Android's Bundle
        /// accepts a null key.
        /// </summary>
        private readonly Dictionary<string, object> map;

        public Bundle()
        {
            map = new Dictionary<string, object>();
        }

        public Bundle(Bundle bundle)
        {
            map = new Dictionary<string, object>(bundle.map);
        }

        public bool ContainsKey(string key)
        {
            return map.ContainsKey(key);
        }

        public void Remove(string key)
        {
            map.Remove(key);
        }

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle.map)
            {
                map[pair.Key] = pair.Value;
            }
        }

        public void PutString(string key, string value)
        {
            map[key] = value;
        }

        public void PutInt(string key, int value)
        {
            map[key] = value;
        }

        public void PutBoolean(string key, bool value)
        {
            map[key] = value;
        }

        public string GetString(string key)
        {
            return map.TryGetValue(key, out var value) ? value as string : null;
        }

        public string GetString(string key, string defaultValue)
        {
            return GetString(key) ?? defaultValue;
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            return map.TryGetValue(key, out var value) && value is int number ? number : defaultValue;
        }

        public bool GetBoolean(string key, bool defaultValue = false)
        {
            return map.TryGetValue(key, out var value) && value is bool flag ? flag : defaultValue;
        }
    }
}
