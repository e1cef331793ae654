// Stand-in for the Android system behind Mono.Android: what the app's calls ask of the device. The device host
// (stubs/AndroidHost) implements it and runs the lifecycles.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Support.V4.App;

namespace Android.Runtime
{
    internal interface IDeviceHost
    {
        bool IsUiThread { get; }

        void Post(Action action);

        void StartActivity(Context from, Fragment fragment, Intent intent, int requestCode);

        void Finish(Activity activity);

        void Commit(FragmentManager manager);

        void RequestLayout();

        void Show(object overlay);

        void Dismiss(object overlay);

        void Note(string line);

        void SendBroadcast(Intent intent);

        void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter);

        void UnregisterReceiver(BroadcastReceiver receiver);

        void RequestPermissions(Activity activity, string[] permissions, int requestCode);

        Task<ZXing.Result> Scan();
    }
}
