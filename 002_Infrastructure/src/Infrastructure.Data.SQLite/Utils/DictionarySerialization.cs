using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Utils
{
    /// <summary>
    /// Class adapted from https://stackoverflow.com/questions/7970353/how-to-serialize-or-convert-a-dictionary-object-to-a-string-and-back-again-tota
    /// that allows for serializing and de-serializing our Dictionary types in the Settings.
    /// </summary>
    public static class DictionarySerialization
    {
        /// <summary>
        /// Serialize a dictionary of key = string, value = string into a string.
        /// </summary>
        /// <param name="dictionary">The dictionary to serialize into a string.</param>
        /// <returns>A string representation of the original dictionary.</returns>
        public static string Serialize(Dictionary<string, string> dictionary)
        {
            // XmlSerializer cannot serialize types that implement IDictionary, so the entries are
            // first copied into a list of key/value items. The list order follows the dictionary's
            // enumeration.
            var list = new List<DataItem>(dictionary.Count);

            foreach (var key in dictionary.Keys)
            {
                list.Add(new DataItem(key, dictionary[key]));
            }

            var xmlSerializer = new XmlSerializer(typeof(List<DataItem>));
            StringWriter stringWriter = new StringWriter();

            var xmlns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the xsi and xsd declarations
            // being written on the root element, which keeps the stored string shorter.
            xmlns.Add("", "");

            xmlSerializer.Serialize(stringWriter, list, xmlns);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Serialize a dictionary of key = int, value = DateTime into a string.
        /// </summary>
        /// <param name="dictionary">The dictionary to serialize into a string.</param>
        /// <returns>A string representation of the original dictionary.</returns>
        public static string Serialize(Dictionary<int, DateTime> dictionary)
        {
            var list = new List<IntDateTimeDataItem>(dictionary.Count);

            foreach (var key in dictionary.Keys)
            {
                list.Add(new IntDateTimeDataItem(key, dictionary[key]));
            }

            var xmlSerializer = new XmlSerializer(typeof(List<IntDateTimeDataItem>));
            StringWriter stringWriter = new StringWriter();

            var xmlns = new XmlSerializerNamespaces();
            xmlns.Add("", "");

            xmlSerializer.Serialize(stringWriter, list, xmlns);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Deserialize a dictionary of key = string, value = string from a string.
        /// </summary>
        /// <param name="dataString">The string to deserialize into a dictionary.</param>
        /// <returns>A dictionary represented by the original data string.</returns>
        public static Dictionary<string, string> DeserializeStringDict(string dataString)
        {
            // Unlike DeserializeIntegerDateTimeDict, this has no empty-string guard. dataString
            // must hold a serialized list, or Deserialize throws.
            var dictionary = new Dictionary<string, string>();
            StringReader xmlRead = new StringReader(dataString);

            foreach (var item in (List<DataItem>)new XmlSerializer(typeof(List<DataItem>)).Deserialize(xmlRead))
            {
                // Add throws on a null key or a key that is already present. A string that lists
                // the same key twice therefore fails instead of keeping one of the values.
                dictionary.Add(item.Key, item.Value);
            }

            return dictionary;
        }

        /// <summary>
        /// Deserialize a dictionary of key = integer, value = DateTime from a string.
        /// </summary>
        /// <param name="dataString">The string to deserialize into a dictionary.</param>
        /// <returns>A dictionary represented by the original data string.</returns>
        public static Dictionary<int, DateTime> DeserializeIntegerDateTimeDict(string dataString)
        {
            var retDict = new Dictionary<int, DateTime>();
            // A null or empty string, such as an unset setting, yields an empty dictionary rather
            // than an exception.
            if (!string.IsNullOrEmpty(dataString))
            {
                StringReader xmlRead = new StringReader(dataString);

                foreach (var item in (List<IntDateTimeDataItem>)new XmlSerializer(typeof(List<IntDateTimeDataItem>)).Deserialize(xmlRead))
                {
                    retDict.Add(item.Key, item.Value);
                }
            }

            return retDict;
        }

        /// <summary>
        /// XmlSerializer needs the public parameterless constructor and writes the public fields as
        /// elements named Key and Value. Renaming them makes previously stored strings unreadable.
        /// </summary>
        public class DataItem
        {
            public string Key;
            public string Value;

            public DataItem()
            {

            }

            public DataItem(string key, string value)
            {
                Key = key;
                Value = value;
            }
        }

        public class IntDateTimeDataItem
        {
            public int Key;
            public DateTime Value;

            public IntDateTimeDataItem() {

            }

            public IntDateTimeDataItem(int key, DateTime value) {
                Key = key;
                Value = value;
            }
        }
    }
}
