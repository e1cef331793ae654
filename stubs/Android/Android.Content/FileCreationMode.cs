// Stand-in for Mono.Android's Android.Content.FileCreationMode.
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }
}
