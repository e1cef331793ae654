using System.Text.Json;

namespace Presentation.Utils
{
    /// <summary>
    /// Turns an object into JSON and back, to pass it to another screen in an intent's extras.
    /// </summary>
    public class GenericJsonConverter<T>
    {
        public string SerializeItem(T item)
        {
            return JsonSerializer.Serialize(item);
        }

        public T DeserializeItem(string json)
        {
            // A null json throws ArgumentNullException; the JSON text null gives default(T).
            return JsonSerializer.Deserialize<T>(json);
        }
    }
}
