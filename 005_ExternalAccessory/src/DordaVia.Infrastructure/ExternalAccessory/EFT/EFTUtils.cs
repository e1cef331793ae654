/*
 * Keeps EFT transaction sequence numbers in persistent app settings through CrossSettings: a
 * rolling counter, and a list of pending numbers stored as an XML-serialized List<int>. Each list
 * operation reads the whole list, edits it in memory and writes the whole list back. The string
 * overloads parse first and silently do nothing for text that is not an integer.
 */
using System.Collections.Generic;
using Plugin.Settings;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace DordaVia.Infrastructure.ExternalAccessory.EFT
{
	public class EFTUtils
	{
		public const string EFTTransactionSequenceNumberKey = "EFTTransactionSequenceNumberKey";
		public const string PendingEFTTransactionSequenceNumbersKey = "PendingEFTTransactionSequenceNumbersKey";

		#region Helper for PaymentBase.SequenceNumberUtils

		public class SequenceNumberUtils
		{
			public static int GetSequenceNumber()
			{
				// Reads the last stored number (0 if none yet) and adds one, wrapping past 999999:
				// stored 999999 gives 1000000, which becomes 0. Returned values therefore range
				// from 0 to 999999, and the first call ever returns 1.
				int nextSeqNum = CrossSettings.Current.GetValueOrDefault(EFTTransactionSequenceNumberKey, 0) + 1;
				if (nextSeqNum > 999999)
					nextSeqNum = 0;

				// The new value is stored before returning, so each call advances the counter
				// whether or not the caller uses the number.
				CrossSettings.Current.AddOrUpdateValue(EFTTransactionSequenceNumberKey, nextSeqNum);
				return nextSeqNum;
			}

			public static void AddSequenceNumberToPendingSequenceNumberList(string sequenceNumberToAdd)
			{
				int sequenceNumberToAddAsInt;
				if (int.TryParse(sequenceNumberToAdd, out sequenceNumberToAddAsInt))
				{
					AddSequenceNumberToPendingSequenceNumberList(sequenceNumberToAddAsInt);
				}
			}

			public static void AddSequenceNumberToPendingSequenceNumberList(int sequenceNumberToAdd)
			{
				List<int> pendingSequenceNumbers;
				pendingSequenceNumbers = DeserializeIntegerList(CrossSettings.Current.GetValueOrDefault(PendingEFTTransactionSequenceNumbersKey, string.Empty));

				StringBuilder sb = new StringBuilder();
				sb.AppendLine("Pending EFT transaction sequence numbers:");
				foreach (int seqnum in pendingSequenceNumbers)
				{
					sb.AppendLine(seqnum.ToString());
				}

				// A number already in the list is not added again, and in that case nothing is
				// written back.
				if (pendingSequenceNumbers.Contains(sequenceNumberToAdd))
					return;

				pendingSequenceNumbers.Add(sequenceNumberToAdd);
				CrossSettings.Current.AddOrUpdateValue(PendingEFTTransactionSequenceNumbersKey, SerializeIntegerList(pendingSequenceNumbers));
			}

			public static void RemoveSequenceNumberFromPendingSequenceNumberList(string sequenceNumberToRemove)
			{
				int sequenceNumberToRemoveAsInt;
				if (int.TryParse(sequenceNumberToRemove, out sequenceNumberToRemoveAsInt))
				{
					RemoveSequenceNumberFromPendingSequenceNumberList(sequenceNumberToRemoveAsInt);
				}
			}

			public static void RemoveSequenceNumberFromPendingSequenceNumberList(int sequenceNumberToRemove)
			{
				List<int> pendingSequenceNumbers;
				pendingSequenceNumbers = DeserializeIntegerList(CrossSettings.Current.GetValueOrDefault(PendingEFTTransactionSequenceNumbersKey, string.Empty));

				// List.Remove drops only the first match; the add path never stores duplicates, so
				// one removal is enough. Settings are written only when something was removed.
				if (pendingSequenceNumbers.Contains(sequenceNumberToRemove))
				{
					pendingSequenceNumbers.Remove(sequenceNumberToRemove);
					CrossSettings.Current.AddOrUpdateValue(PendingEFTTransactionSequenceNumbersKey, SerializeIntegerList(pendingSequenceNumbers));
				}
			}

			public static List<int> GetPendingSequenceNumberList()
			{
				return DeserializeIntegerList(CrossSettings.Current.GetValueOrDefault(PendingEFTTransactionSequenceNumbersKey, string.Empty));
			}

			public static void ClearPendingSequenceNumberList()
			{
				// Stores an empty serialized list rather than deleting the key; reading it back
				// yields an empty list.
				CrossSettings.Current.AddOrUpdateValue(PendingEFTTransactionSequenceNumbersKey, SerializeIntegerList(new List<int>()));
			}

			private static string SerializeIntegerList(List<int> list)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(List<int>));
				StringWriter writer = new StringWriter();

				XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
				// Mapping the empty prefix to the empty namespace stops XmlSerializer from writing
				// the default xsi and xsd declarations on the root element.
				namespaces.Add(string.Empty, string.Empty);
				serializer.Serialize(writer, list, namespaces);
				return writer.ToString();
			}

			private static List<int> DeserializeIntegerList(string serializedList)
			{
				// A missing key comes back as an empty string, which maps to an empty list instead
				// of reaching the XML parser.
				if (string.IsNullOrEmpty(serializedList))
					return new List<int>();

				StringReader reader = new StringReader(serializedList);
				return (List<int>)new XmlSerializer(typeof(List<int>)).Deserialize(reader);
			}
		}

		#endregion Helper for PaymentBase.SequenceNumberUtils
	}
}
