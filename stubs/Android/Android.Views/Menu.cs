// Stand-in for the options menu behind Mono.Android's IMenu: the items the activity and its fragments put in it.
using System.Collections.Generic;
using System.Linq;

namespace Android.Views
{
    internal sealed class Menu : IMenu
    {
        internal List<MenuItem> Items { get; } = new List<MenuItem>();

        public IMenuItem FindItem(int id)
        {
            return Items.FirstOrDefault(item => item.ItemId == id);
        }
    }
}
