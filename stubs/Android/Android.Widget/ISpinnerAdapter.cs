// Stand-in for Mono.Android's Android.Widget.ISpinnerAdapter: the items of a spinner.
namespace Android.Widget
{
    public interface ISpinnerAdapter
    {
        int Count { get; }
    }
}
