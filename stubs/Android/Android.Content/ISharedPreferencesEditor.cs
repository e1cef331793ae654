// Stand-in for Mono.Android's Android.Content.ISharedPreferencesEditor: changing a named preferences file.
namespace Android.Content
{
    /// <summary>
    /// Unlike Mono.Android's, no Apply, Clear or PutFloat here.
    /// </summary>
    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor Remove(string key);

        bool Commit();
    }
}
