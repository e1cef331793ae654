// Stand-in for Mono.Android's Android.Net.NetworkInfo: a connected network.
namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo()
        {
        }

        /// <summary>
        /// Always Connected; Android reports the real state.
        /// </summary>
        public State GetState()
        {
            return State.Connected;
        }

        public enum State
        {
            Connecting,
            Connected,
            Suspended,
            Disconnecting,
            Disconnected,
            Unknown
        }
    }
}
