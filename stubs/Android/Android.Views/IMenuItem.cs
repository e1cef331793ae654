// Stand-in for Mono.Android's Android.Views.IMenuItem: an options-menu item.
namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
    }
}
