// Stand-in for the DordaVia back-office service client library: DordaVia.Common.Util, here the JSON text form the
// back office keeps its data in.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DordaVia.Common.Util
{
    public static class JsonText
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter() }
        };

        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, value.GetType(), options);
        }

        public static T Deserialize<T>(string text)
        {
            return JsonSerializer.Deserialize<T>(text, options);
        }
    }
}
