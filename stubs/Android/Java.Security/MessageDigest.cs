// Stand-in for Mono.Android's Java.Security namespace: Utils.cs imports it but calls nothing from it.
namespace Java.Security
{
    public abstract class MessageDigest : Java.Lang.Object
    {
    }
}
