// Stand-in for Mono.Android's Android.Views.MenuInflater: adds the items of the app's Resources/menu/<name>.xml.
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater(Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            // Items of submenus land flat in this menu, and only id and title are read.
            foreach (var item in Device.Table.Menu(menuRes).Descendants().Where(e => e.Name.LocalName == "item"))
            {
                var id = (string)item.Attribute(ResourceTable.AndroidNs + "id");
                var title = (string)item.Attribute(ResourceTable.AndroidNs + "title");
                ((Menu)menu).Items.Add(new MenuItem(id == null ? 0 : Device.Table.Reference(id), Device.Table.Text(title) ?? ""));
            }
        }
    }
}
