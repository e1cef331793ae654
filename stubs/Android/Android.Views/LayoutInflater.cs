// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds the views of the app's Resources/layout/<name>.xml.
// The element name picks the view class (a plain name from Android.Widget or Android.Views, a dotted name by full
// class name, case-insensitive, in this stand-in or the app); "@+id/x" becomes the app's Resource.Id.x.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;

        private LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(Device.Table.Layout(resource));
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Build(XElement element)
        {
            View view;
            if (element.Name.LocalName == "include")
            {
                var layout = (string)element.Attribute("layout");
                view = Build(Device.Table.Layout(layout.Substring(layout.IndexOf('/') + 1)));
            }
            else
            {
                var type = ViewType(element.Name.LocalName);
                var withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                view = (View)(withAttributes != null
                    ? withAttributes.Invoke(new object[] { context, new XmlAttributeSet(element) })
                    : Activator.CreateInstance(type, context));
            }
            // For an include, the include element's own attributes are applied, so an include
            // without layout_width and layout_height resets the included view to MatchParent,
            // while Android keeps the included layout's sizes unless both are given.
            Apply(element, view);

            if (view is ViewGroup group)
            {
                foreach (var child in element.Elements().Where(e => e.Name.LocalName != "requestFocus"))
                {
                    group.AddView(Build(child));
                }
            }
            return view;
        }

        private static void Apply(XElement element, View view)
        {
            string Attribute(string name) => (string)element.Attribute(ResourceTable.AndroidNs + name);

            var id = Attribute("id");
            if (id != null)
            {
                view.Id = Device.Table.Reference(id);
            }
            view.LayoutParameters = new ViewGroup.LayoutParams(Size(Attribute("layout_width")), Size(Attribute("layout_height")));
            view.LayoutGravity = Attribute("layout_gravity") ?? view.LayoutGravity;
            if (Attribute("visibility") != null)
            {
                view.Visibility = Attribute("visibility") == "gone" ? ViewStates.Gone : Attribute("visibility") == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            }
            if (Attribute("enabled") == "false")
            {
                view.Enabled = false;
            }
            if (view is TextView textView)
            {
                textView.Text = Device.Table.Text(Attribute("text")) ?? textView.Text;
                textView.Hint = Device.Table.Text(Attribute("hint")) ?? textView.Hint;
                textView.IsPassword |= (Attribute("inputType") ?? "").IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0;
            }
            if (view is CompoundButton button && Attribute("checked") == "true")
            {
                button.Checked = true;
            }
        }

        private static int Size(string size)
        {
            // Any other value, such as fill_parent or 48dp, gives MatchParent here, while Android
            // keeps the given size.
            return size == "wrap_content" ? ViewGroup.LayoutParams.WrapContent : ViewGroup.LayoutParams.MatchParent;
        }

        private static Type ViewType(string name)
        {
            if (Device.Table.ViewTypes == null)
            {
                Device.Table.ViewTypes = new[] { typeof(View).Assembly, Device.Table.App }
                    .SelectMany(a => a.GetTypes())
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
                    .GroupBy(t => t.FullName.ToLowerInvariant())
                    .ToDictionary(g => g.Key, g => g.First());
            }
            var fullNames = name.Contains('.') ? new[] { name } : new[] { "Android.Widget." + name, "Android.Views." + name };
            foreach (var fullName in fullNames)
            {
                if (Device.Table.ViewTypes.TryGetValue(fullName.ToLowerInvariant(), out var type))
                {
                    return type;
                }
            }
            throw new InvalidOperationException($"No view class for layout element <{name}>");
        }

        private sealed class XmlAttributeSet : IAttributeSet
        {
            private readonly XElement element;

            internal XmlAttributeSet(XElement element)
            {
                this.element = element;
            }

            public string GetAttributeValue(string namespaceUri, string name)
            {
                return (string)element.Attribute(XName.Get(name, namespaceUri ?? ""));
            }
        }
    }
}
