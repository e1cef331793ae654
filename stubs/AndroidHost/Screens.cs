// Stand-in for the Android device's screen, as text: the top activity and each shown view with its Resource.Id name and
// text, list items, tabs, the options menu, open dialogs with their buttons, hints, the camera, and the toasts and
// crashes of the last command.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Github.Amlcurran.Showcaseview;

namespace AndroidHost
{
    internal static class Screens
    {
        internal static string Describe(DeviceRuntime runtime)
        {
            var text = new StringBuilder();
            var top = runtime.Top;
            if (top == null)
            {
                text.AppendLine("activity: (none)");
            }
            else
            {
                text.AppendLine("activity: " + top.GetType().Name + (string.IsNullOrEmpty(top.Title) ? "" : $" \"{top.Title}\""));
                Views(top.ContentView, text);
                try
                {
                    // A fresh menu is built each time the screen is described, so the app's
                    // OnCreateOptionsMenu runs on every call. Android runs it once and again only
                    // after InvalidateOptionsMenu, keeping the same menu in between.
                    var items = BuildMenu(runtime, top).Items;
                    if (items.Count > 0)
                    {
                        text.AppendLine("menu: " + string.Join(" | ", items.Select(i => $"{Name(i.ItemId)} \"{i.Title}\"")));
                    }
                }
                catch (Exception e)
                {
                    text.AppendLine($"menu: (crash: {e.GetType().Name}: {e.Message})");
                }
            }
            foreach (var overlay in runtime.OverlaysNow())
            {
                switch (overlay)
                {
                    case ProgressDialog progress:
                        text.AppendLine("progress dialog: " + progress.Message);
                        break;
                    case AlertDialog dialog:
                        text.AppendLine("dialog: " + string.Join(" - ", new[] { dialog.Title, dialog.Message }.Where(s => !string.IsNullOrEmpty(s))));
                        Views(dialog.View, text);
                        text.AppendLine("  buttons: " + string.Join(" | ", dialog.Buttons.Select(b => b.Text)));
                        break;
                    case ShowcaseView hint:
                        text.AppendLine($"hint: {hint.Title}: {hint.Text}");
                        break;
                }
            }
            if (runtime.Scanning)
            {
                text.AppendLine("camera: scanning");
            }
            lock (runtime.Notes)
            {
                runtime.Notes.ForEach(note => text.AppendLine(note));
            }
            return text.ToString();
        }

        /// <summary>The options menu of the activity and its shown fragments, as Android builds it.</summary>
        internal static Menu BuildMenu(DeviceRuntime runtime, Activity activity)
        {
            var menu = new Menu();
            // OnPrepareOptionsMenu is never called here, whereas Android calls it before each
            // display of the menu. Items the app would change in it therefore show as they were
            // created.
            activity.OnCreateOptionsMenu(menu);
            // Fragments are picked by whether their view is on screen. A fragment whose menu
            // visibility is turned off still adds its items here, unlike in Android.
            foreach (var fragment in runtime.Fragments(activity).Where(f => f.HasOptionsMenu && f.View != null && IsShown(f.View)).ToList())
            {
                fragment.OnCreateOptionsMenu(menu, activity.MenuInflater);
            }
            return menu;
        }

        /// <summary>The shown views under root, root first.</summary>
        internal static IEnumerable<View> Shown(View root)
        {
            if (root == null || root.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return root;
            foreach (var child in Children(root))
            {
                foreach (var view in Shown(child))
                {
                    yield return view;
                }
            }
        }

        private static bool IsShown(View view)
        {
            for (; view != null; view = view.ParentView)
            {
                if (view.Visibility != ViewStates.Visible || (view.ParentView != null && !Children(view.ParentView).Contains(view)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>A group's shown children: a closed drawer's pane is not shown.</summary>
        private static IEnumerable<View> Children(View view)
        {
            if (!(view is ViewGroup group))
            {
                return Enumerable.Empty<View>();
            }
            var drawer = view as DrawerLayout;
            return group.Children.Where(child => drawer == null || drawer.IsOpen || child.LayoutGravity == null).ToList();
        }

        private static void Views(View view, StringBuilder text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var name = Name(view.Id);
            switch (view)
            {
                case RecyclerView list:
                    if (list.Holders.Count == 0)
                    {
                        text.AppendLine($"  {name}: (no items)");
                    }
                    for (var i = 0; i < list.Holders.Count; i++)
                    {
                        var texts = Shown(list.Holders[i].ItemView).OfType<TextView>().Select(Text).Where(t => t.Length > 0);
                        text.AppendLine($"  {name}[{i}]: {string.Join(" | ", texts)}");
                    }
                    return;
                case Spinner spinner:
                    var choices = spinner.Adapter as ArrayAdapter;
                    var all = Enumerable.Range(0, choices?.Count ?? 0).Select(i => choices.ItemText(i)).ToList();
                    text.AppendLine($"  {name}: {all.ElementAtOrDefault(spinner.SelectedItemPosition)} ({string.Join(" | ", all)})");
                    return;
                case TabLayout tabs:
                    var pages = tabs.Pager?.Adapter;
                    var titles = Enumerable.Range(0, pages?.Count ?? 0)
                        .Select(i => i == tabs.Pager.CurrentItem ? $"[{pages.GetPageTitleFormatted(i)}]" : pages.GetPageTitleFormatted(i)?.ToString());
                    text.AppendLine($"  {name}: {string.Join(" | ", titles)}");
                    return;
                case SearchView search:
                    text.AppendLine($"  {name}: {search.Query}{Disabled(view)}");
                    return;
                case TextView textView:
                    if (view.Id != -1 || textView.Text.Length > 0)
                    {
                        text.AppendLine($"  {name}: {Text(textView)}{Disabled(view)}");
                    }
                    return;
                case ImageView _:
                    return;
            }
            if (view.Id != -1 && view.Clickable)
            {
                text.AppendLine($"  {name}: {{tap}}{Disabled(view)}");
            }
            foreach (var child in Children(view))
            {
                Views(child, text);
            }
        }

        private static string Text(TextView view)
        {
            var text = view.IsPassword ? new string('*', view.Text.Length) : view.Text;
            return view is CompoundButton button ? (button.Checked ? "[x] " : "[ ] ") + text : text;
        }

        private static string Disabled(View view)
        {
            return view.Enabled ? "" : " {disabled}";
        }

        private static string Name(int id)
        {
            return id == -1 ? "-" : Device.Table.Name("Id", id) ?? "#" + id;
        }
    }
}
