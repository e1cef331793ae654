// Stand-in for Mono.Android's Android.Runtime.ResourceIdManager: the app's Resource constants are already the ids the
// device uses, so there is nothing to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
