// Stand-in for Mono.Android's Android.Net.ConnectivityManager: the device is always online.
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        /// <summary>
        /// This is never null in this stub; Android gives null when there is no network.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo();
    }
}
