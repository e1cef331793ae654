using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Utils
{
    /// <summary>
    /// Helper that uses Xamarin.Settings plugin to persist information to flat file.
    /// </summary>
    public static class XamSettingsDatastore
    {
        #region datastore
        //persistence to flat file is handled with XamSettingsDatastore
        static ISettings Datastore { get; set; }

        /// <summary>
        /// Bound to the platform settings store once, on first use of any member. Every read and
        /// write below goes through this instance.
        /// </summary>
        static XamSettingsDatastore()
        {
            Datastore = CrossSettings.Current;
        }
        #endregion
        /// <summary>
        /// String-backed key with a private constructor, so only the instances declared here can be
        /// passed to the Save and Get methods. The name given to each one is the stored setting
        /// name, and changing it orphans values already saved.
        /// </summary>
        public sealed class Key
        {
            private readonly string name;
            private Key(string name) { this.name = name; }
            public override string ToString()
            {
                return name;
            }

            /// <summary>
            /// Incrementing sequence number that is appended to a transaction on each EFT card transaction.
            /// Each terminal have a unique Id (EFTTransactionId), and together with this sequence number
            /// can be used to uniquely identify a transaction for use with the EFT vendor.
            /// </summary>
            public static readonly Key EFTTransactionSequenceNumber = new Key("EFTTransactionSequenceNumber");
            public static readonly Key PendingEFTTransactionSequenceNumbers = new Key("PendingEFTTransactionSequenceNumbers");

            /// <summary>
            /// A local dictionary of transaction sequence numbers and transaction times to use
            /// when querying EFT transactions from the vendor.
            /// </summary>
            public static readonly Key EFTTransactionSequenceNumberAndTransactionTimes = new Key("EFTTransactionSequenceNumberAndTransactionTimes");
        }

        #region Boolean
        /// <summary>
        /// Save a boolean to Settings
        /// </summary>
        /// <param name="key">name used to store setting</param>
        /// <param name="boolToSave">boolean to save</param>
        /// <returns>true if succeeded</returns>
        public static bool SaveBoolean(Key key, bool boolToSave)
        {
            return Datastore.AddOrUpdateValue(key.ToString(), boolToSave);
        }

        /// <summary>
        /// Retrieve Boolean from Settings
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="defaultValue">value of setting if not found</param>
        /// <returns></returns>
        public static bool GetBoolean(Key key, bool defaultValue = false)
        {
            return Datastore.GetValueOrDefault<bool>(key.ToString(), defaultValue);
        }
        #endregion

        #region String
        public static bool SaveString(Key key, string stringToSave)
        {
            return Datastore.AddOrUpdateValue(key.ToString(), stringToSave);
        }

        public static string GetString(Key key, string defaultValue = "")
        {
            return Datastore.GetValueOrDefault<string>(key.ToString(), defaultValue);
        }
        #endregion

             #region Integer
        public static bool SaveInteger(Key key, int intToSave)
        {
            return Datastore.AddOrUpdateValue(key.ToString(), intToSave);
        }

        /// <summary>
        /// A missing setting reads as -1 unless the caller supplies another default. Callers cannot
        /// tell an unset value from a stored -1.
        /// </summary>
        public static int GetInteger(Key key, int defaultValue = -1)
        {
            return Datastore.GetValueOrDefault<int>(key.ToString(), defaultValue);
        }

        public static bool SaveIntegerList(Key key, List<int> intListToSave)
        {
            // The whole list is stored as one XML string under the key. GetIntegerList reads it
            // back with the same serializer type.
            var xmlSerializer = new XmlSerializer(typeof(List<int>));
            StringWriter stringWriter = new StringWriter();

            var xmlns = new XmlSerializerNamespaces();
            xmlns.Add(string.Empty, string.Empty);

            xmlSerializer.Serialize(stringWriter, intListToSave, xmlns);

            return Datastore.AddOrUpdateValue(key.ToString(), stringWriter.ToString());
        }

        public static List<int> GetIntegerList(Key key)
        {
            var listAsString = Datastore.GetValueOrDefault<string>(key.ToString(), string.Empty);

            List<int> retList = new List<int>();
            // An unset key reads as the empty string here. That case returns an empty list instead
            // of passing empty text to the deserializer.
            if (!String.IsNullOrEmpty(listAsString))
            {
                var xmlRead = new StringReader(listAsString);
                retList = (List<int>)new XmlSerializer(typeof(List<int>)).Deserialize(xmlRead);
            }
            return retList;
        }
        #endregion

        #region Dictionaries
        /// <summary>
        /// Save a dictionary of type int --> DateTime to the Xml settings data store.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="intDateTimeDict"></param>
        /// <returns></returns>
        public static bool SaveIntegerDateTimeDict(Key key, Dictionary<int, DateTime> intDateTimeDict)
        {
            var dictAsString = DictionarySerialization.Serialize(intDateTimeDict);

            // Stored as a plain string setting. GetIntegerDateTimeDict reads it back from the same
            // key.
            return SaveString(key, dictAsString);
        }

        /// <summary>
        /// Get a dictionary of type int --> DateTime from the Xml settings data store.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static Dictionary<int, DateTime> GetIntegerDateTimeDict(Key key)
        {
            // DeserializeIntegerDateTimeDict turns the empty default for a missing key into an
            // empty dictionary.
            var serializedDict = GetString(key, String.Empty);

            return DictionarySerialization.DeserializeIntegerDateTimeDict(serializedDict);
        }
        #endregion
    }
}
