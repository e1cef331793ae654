// Stand-in for Mono.Android's Android.Provider.Settings: the app-details action and the device's Android id.
using Android.Content;
using Android.Runtime;

namespace Android.Provider
{
    public sealed class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        public sealed class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                return name == AndroidId ? Device.AndroidId : null;
            }
        }
    }
}
