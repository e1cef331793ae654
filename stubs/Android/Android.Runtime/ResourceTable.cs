// Stand-in for the Android resource system behind Mono.Android: resource ids are the constants of the app's
// Resource class (found by reflection), resource files are read by name from the app's Resources folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Runtime
{
    internal sealed class ResourceTable
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private static readonly Dictionary<string, string> KindOfPrefix = new Dictionary<string, string>
        {
            { "string", "String" }, { "id", "Id" }, { "+id", "Id" }, { "layout", "Layout" }, { "menu", "Menu" },
            { "color", "Color" }, { "dimen", "Dimension" }, { "drawable", "Drawable" }, { "style", "Style" }
        };

        private readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
        private readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private readonly object idLock = new object();
        private int nextId = 0x7f7f0000;

        internal ResourceTable(Assembly app, string folder)
        {
            App = app;
            Folder = folder;
            var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            if (resource != null)
            {
                foreach (var kind in resource.GetNestedTypes())
                {
                    foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        Add(kind.Name, field.Name, (int)field.GetValue(null));
                    }
                }
            }
            Add("Id", "home", global::Android.Resource.Id.Home);

            // Only the values folder is read here, while Android picks qualified folders such as
            // values-de by the device's configuration.
            var valuesFolder = Path.Combine(folder, "values");
            if (Directory.Exists(valuesFolder))
            {
                foreach (var file in Directory.GetFiles(valuesFolder, "*.xml"))
                {
                    foreach (var element in XDocument.Load(file).Root.Elements())
                    {
                        values[element.Name.LocalName + "/" + (string)element.Attribute("name")] = InnerXml(element);
                    }
                }
            }
        }

        internal Assembly App { get; }

        internal string Folder { get; }

        /// <summary>The view classes of this stand-in and the app, by lower-case full name.</summary>
        internal Dictionary<string, Type> ViewTypes { get; set; }

        internal string Name(string kind, int id)
        {
            return names.TryGetValue(kind, out var byId) && byId.TryGetValue(id, out var name) ? name : null;
        }

        internal int Id(string kind, string name)
        {
            lock (idLock)
            {
                if (ids.TryGetValue(kind, out var byName) && byName.TryGetValue(name, out var id))
                {
                    return id;
                }
                // A name the app's Resource class lacks gets a new id from 0x7f7f0000 upward at
                // run time here, while Android fixes ids when the app is built.
                id = nextId++;
                Add(kind, name, id);
                return id;
            }
        }

        internal bool TryId(string kind, string name, out int id)
        {
            id = 0;
            return ids.TryGetValue(kind, out var byName) && byName.TryGetValue(name, out id);
        }

        /// <summary>The id an "@id/x", "@+id/x", "@layout/x", ... reference names.</summary>
        internal int Reference(string reference)
        {
            var slash = reference.IndexOf('/');
            // Prefixes outside KindOfPrefix, "@android:id/x" among them, throw
            // KeyNotFoundException here, while Android resolves them.
            return Id(KindOfPrefix[reference.Substring(1, slash - 1)], reference.Substring(slash + 1));
        }

        internal string GetString(int id)
        {
            return StringByName(NameOrThrow("String", id));
        }

        internal string StringByName(string name)
        {
            return Unescape(Value("string", name));
        }

        /// <summary>An attribute's text: a "@string/x" reference or literal text.</summary>
        internal string Text(string attribute)
        {
            if (attribute == null)
            {
                return null;
            }
            return attribute.StartsWith("@string/") ? StringByName(attribute.Substring(8)) : Unescape(attribute);
        }

        internal int GetColor(int id)
        {
            var value = Value("color", NameOrThrow("Color", id));
            while (value.StartsWith("@color/"))
            {
                value = Value("color", value.Substring(7));
            }
            var hex = value.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            var argb = uint.Parse(hex, NumberStyles.HexNumber);
            return (int)(hex.Length <= 6 ? argb | 0xff000000 : argb);
        }

        internal int GetDimensionPixelSize(int id, float density)
        {
            var value = Value("dimen", NameOrThrow("Dimension", id));
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var size = float.Parse(number, CultureInfo.InvariantCulture);
            // Every unit but px is multiplied by density here, sp, pt, in and mm included, and
            // Math.Round rounds halves to even; Android uses other factors for those units and
            // keeps any nonzero size at least one pixel.
            return (int)Math.Round(value.EndsWith("px") ? size : size * density);
        }

        internal XElement Layout(int id)
        {
            return File("layout", NameOrThrow("Layout", id));
        }

        internal XElement Layout(string name)
        {
            return File("layout", name);
        }

        internal XElement Menu(int id)
        {
            return File("menu", NameOrThrow("Menu", id));
        }

        private void Add(string kind, string name, int id)
        {
            if (!names.TryGetValue(kind, out var byId))
            {
                names[kind] = byId = new Dictionary<int, string>();
                ids[kind] = new Dictionary<string, int>();
            }
            byId[id] = name;
            ids[kind][name] = id;
        }

        private string NameOrThrow(string kind, int id)
        {
            return Name(kind, id) ?? throw new Resources.NotFoundException($"No {kind} resource with id 0x{id:x8} in the app's Resource class");
        }

        private string Value(string kind, string name)
        {
            return values.TryGetValue(kind + "/" + name, out var value)
                ? value
                : throw new Resources.NotFoundException($"No <{kind} name=\"{name}\"> in {Path.Combine(Folder, "values")}");
        }

        private XElement File(string folder, string name)
        {
            var directory = Path.Combine(Folder, folder);
            var path = Directory.Exists(directory)
                ? Directory.GetFiles(directory, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                : null;
            if (path == null)
            {
                throw new Resources.NotFoundException($"No {folder} file {name}.xml in {Folder}");
            }
            return XDocument.Load(path).Root;
        }

        private static string InnerXml(XElement element)
        {
            // Markup inside a string stays as written here, so <b>x</b> comes back with its tags,
            // while Android's GetString returns the text without its styling.
            return string.Concat(element.Nodes().Select(n => n is XText text ? text.Value : n.ToString()));
        }

        /// <summary>Android's rules for resource text: quotes keep spaces, otherwise runs of white space become one space; backslash escapes.</summary>
        private static string Unescape(string text)
        {
            var result = new StringBuilder();
            var quoted = false;
            var space = false;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    space = result.Length > 0;
                    continue;
                }
                if (space)
                {
                    result.Append(' ');
                    space = false;
                }
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == '\\' && i + 1 < text.Length)
                {
                    var next = text[++i];
                    result.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
