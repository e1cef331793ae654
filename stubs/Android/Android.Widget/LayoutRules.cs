// Stand-in for Mono.Android's Android.Widget.LayoutRules.
namespace Android.Widget
{
    public enum LayoutRules
    {
        AlignParentLeft = 9,
        AlignParentBottom = 12
    }
}
