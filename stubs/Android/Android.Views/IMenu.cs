// Stand-in for Mono.Android's Android.Views.IMenu: an options menu.
namespace Android.Views
{
    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }
}
