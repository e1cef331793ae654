// Stand-in for Mono.Android's Android.Content.BroadcastReceiver: receives the broadcasts registered for with Context.RegisterReceiver.
namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}
