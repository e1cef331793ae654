// Stand-in for Mono.Android's Android.Media namespace: Utils.cs imports it but calls nothing from it.
namespace Android.Media
{
    public class AudioManager : Java.Lang.Object
    {
    }
}
