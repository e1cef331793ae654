// Stand-in for the Plugin.Settings package (Xamarin settings plugin): the settings interface the app calls.
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        bool AddOrUpdateValue<T>(string key, T value);

        void Remove(string key);
    }
}
