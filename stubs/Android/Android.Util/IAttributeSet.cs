// Stand-in for Mono.Android's Android.Util.IAttributeSet: the XML attributes a view is inflated with.
namespace Android.Util
{
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }
}
