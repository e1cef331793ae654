// Stand-in for Mono.Android's Android.Content.ContentResolver: passed to Settings.Secure, holds nothing.
namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }
    }
}
