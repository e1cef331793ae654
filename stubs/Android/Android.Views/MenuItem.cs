// Stand-in for the options-menu item behind Mono.Android's IMenuItem.
namespace Android.Views
{
    internal sealed class MenuItem : IMenuItem
    {
        internal MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }

        internal string Title { get; }
    }
}
