// Stands in for the app's compiled resource table (resources.arsc): resource ids by name through
// reflection on the app's Resource class, and the values of Resources/values*/*.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        private static readonly Dictionary<string, Dictionary<string, int>> idsByName = new Dictionary<string, Dictionary<string, int>>();
        private static readonly Dictionary<string, Dictionary<string, int>> idsByExactName = new Dictionary<string, Dictionary<string, int>>();
        private static readonly Dictionary<string, Dictionary<int, string>> namesById = new Dictionary<string, Dictionary<int, string>>();
        private static readonly Dictionary<string, int> dynamicIds = new Dictionary<string, int>();
        private static Dictionary<string, XElement> values;
        private static Dictionary<string, XElement> nightValues;
        private static int nextDynamicId = 0x7f3f0000;

        /// <summary>The resource kinds of XML references and GetIdentifier, to the nested class names of Resource.</summary>
        public static string KindOf(string type)
        {
            switch (type)
            {
                case "dimen": return "Dimension";
                case "anim": return "Animation";
                case "attr": return "Attribute";
                case "styleable": return "Styleable";
                default: return type.Length == 0 ? type : char.ToUpperInvariant(type[0]) + type.Substring(1);
            }
        }

        private static string Normalize(string name) => name.Replace('.', '_').ToLowerInvariant();

        private static void Load(string kind)
        {
            if (idsByName.ContainsKey(kind))
            {
                return;
            }

            var byName = new Dictionary<string, int>();
            var byExactName = new Dictionary<string, int>();
            var byId = new Dictionary<int, string>();
            var nested = AndroidDevice.ResourceClass?.GetNestedType(kind, BindingFlags.Public | BindingFlags.NonPublic);
            if (nested != null)
            {
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetValue(null);
                    byName[Normalize(field.Name)] = id;
                    byExactName[field.Name] = id;
                    if (!byId.ContainsKey(id))
                    {
                        byId[id] = field.Name;
                    }
                }
            }

            idsByName[kind] = byName;
            idsByExactName[kind] = byExactName;
            namesById[kind] = byId;
        }

        /// <summary>The name of resource <paramref name="id"/> of the given kind ("Layout", "Id", ...), or null.</summary>
        public static string NameOf(string kind, int id)
        {
            Load(kind);
            if (namesById[kind].TryGetValue(id, out var name))
            {
                return name;
            }

            if (kind == "Id")
            {
                var dynamicName = dynamicIds.FirstOrDefault(d => d.Value == id).Key;
                if (dynamicName != null)
                {
                    return dynamicName;
                }

                var framework = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id);
                if (framework != null)
                {
                    return "android:id/" + framework.Name.ToLowerInvariant();
                }
            }

            return null;
        }

        /// <summary>
        /// The id of the named resource of the given kind, 0 when there is none. Names are told apart
        /// by case as aapt does (ids `ImageView` and `imageView` are two ids); a name in another case
        /// or with dots (file names that the build lower-cases) falls back to the lower-case match.
        /// </summary>
        public static int IdOf(string kind, string name)
        {
            Load(kind);
            if (name != null && idsByExactName[kind].TryGetValue(name, out var exactId))
            {
                return exactId;
            }

            return name != null && idsByName[kind].TryGetValue(Normalize(name), out var id) ? id : 0;
        }

        /// <summary>The id of that name (Resource.Id, or one made for a layout's @+id/name); 0 when there is none.</summary>
        public static int ExistingIdOf(string name)
        {
            var id = IdOf("Id", name);
            return id != 0 ? id : dynamicIds.TryGetValue(name, out id) ? id : 0;
        }

        /// <summary>An id for @+id/name: the Resource.Id constant, or a new id for a name the class lacks.</summary>
        public static int IdForNewId(string name)
        {
            var id = ExistingIdOf(name);
            if (id == 0)
            {
                // Ids for @+id names that Resource.Id lacks are handed out at run time, counting
                // up from this start in the order the names are first met. On Android, every such
                // id is fixed at build time.
                id = nextDynamicId++;
                dynamicIds[name] = id;
            }

            return id;
        }

        /// <summary>Resolves an XML reference such as @color/x, @+id/y or @android:id/z to its id; 0 when unknown.</summary>
        public static int IdOfReference(string reference)
        {
            if (string.IsNullOrEmpty(reference) || (reference[0] != '@' && reference[0] != '?'))
            {
                return 0;
            }

            var body = reference.Substring(1);
            var framework = body.StartsWith("android:", StringComparison.Ordinal);
            if (framework)
            {
                body = body.Substring("android:".Length);
            }

            var slash = body.IndexOf('/');
            if (slash < 0)
            {
                return 0;
            }

            var type = body.Substring(0, slash).TrimStart('+');
            var name = body.Substring(slash + 1);
            if (framework)
            {
                var nested = typeof(Android.Resource).GetNestedType(KindOf(type));
                var field = nested?.GetFields().FirstOrDefault(f => string.Equals(f.Name, name.Replace("_", string.Empty), StringComparison.OrdinalIgnoreCase));
                return field != null ? (int)field.GetValue(null) : 0;
            }

            return type == "id" ? IdForNewId(name) : IdOf(KindOf(type), name);
        }

        /// <summary>The app's file Resources/<paramref name="folder"/>/<paramref name="name"/>.* (name in any case) among those matching <paramref name="pattern"/>, or null.</summary>
        public static string FileOf(string folder, string name, string pattern)
        {
            var dir = Path.Combine(AndroidDevice.AppDir, "Resources", folder);
            return Directory.Exists(dir)
                ? Directory.GetFiles(dir, pattern).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                : null;
        }

        // ---- values ----

        private static Dictionary<string, XElement> ReadValues(string folder)
        {
            var result = new Dictionary<string, XElement>();
            var dir = Path.Combine(AndroidDevice.AppDir ?? string.Empty, "Resources", folder);
            if (!Directory.Exists(dir))
            {
                return result;
            }

            foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
            {
                foreach (var element in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)element.Attribute("name");
                    if (name == null)
                    {
                        continue;
                    }

                    var type = element.Name.LocalName == "item" ? (string)element.Attribute("type") ?? "item" : element.Name.LocalName;
                    result[KindOf(type) + "/" + Normalize(name)] = element;
                }
            }

            return result;
        }

        /// <summary>The &lt;color&gt;, &lt;dimen&gt;, &lt;string&gt;... element of a resource, night variant first in night mode.</summary>
        public static XElement ValueElement(string kind, string name)
        {
            // Only Resources/values and Resources/values-night are read. Other qualifier folders,
            // such as values-fr or values-v21, are never consulted, unlike Android, which picks
            // the best-matching configuration among all of them.
            values ??= ReadValues("values");
            nightValues ??= ReadValues("values-night");
            var key = kind + "/" + Normalize(name);
            if (AndroidDevice.NightMode && nightValues.TryGetValue(key, out var night))
            {
                return night;
            }

            return values.TryGetValue(key, out var element) ? element : null;
        }

        public static string ValueText(string kind, int id)
        {
            var name = NameOf(kind, id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            var element = ValueElement(kind, name) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x} ({kind.ToLowerInvariant()}/{name}) has no value");
            return element.Value.Trim();
        }

        /// <summary>Resolves @kind/name chains to the literal text.</summary>
        public static string Resolve(string text, string kind, int depth = 0)
        {
            if (text == null || depth > 10)
            {
                return text;
            }

            if (text.StartsWith("@android:color/", StringComparison.Ordinal))
            {
                switch (text.Substring("@android:color/".Length))
                {
                    case "transparent": return "#00000000";
                    case "white": return "#FFFFFFFF";
                    case "black": return "#FF000000";
                    // Every framework colour other than transparent, white and black resolves to
                    // the same grey here, unlike Android, where each @android:color resource has
                    // its own value.
                    default: return "#FF888888";
                }
            }

            if (text.StartsWith("@", StringComparison.Ordinal) && text.Contains('/'))
            {
                var slash = text.IndexOf('/');
                var refKind = KindOf(text.Substring(1, slash - 1));
                var element = ValueElement(refKind, text.Substring(slash + 1));
                return element == null ? null : Resolve(element.Value.Trim(), refKind, depth + 1);
            }

            return text;
        }

        public static int ParseColor(string text)
        {
            var value = Resolve(text, "Color");
            if (value == null || !value.StartsWith("#", StringComparison.Ordinal))
            {
                throw new Resources.NotFoundException($"Not a colour: {text}");
            }

            var hex = value.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }

            var argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length == 6)
            {
                argb |= 0xFF000000;
            }

            return unchecked((int)argb);
        }

        /// <summary>A dimension (12dp, 14sp, 3px, @dimen/x, match_parent) in pixels.</summary>
        public static float ParseDimension(string text)
        {
            var value = Resolve(text, "Dimension");
            switch (value)
            {
                case null: throw new Resources.NotFoundException($"Not a dimension: {text}");
                case "match_parent":
                case "fill_parent":
                    return -1;
                case "wrap_content":
                    return -2;
            }

            var metrics = AndroidDevice.Resources.DisplayMetrics;
            var unitStart = value.Length;
            while (unitStart > 0 && char.IsLetter(value[unitStart - 1]))
            {
                unitStart--;
            }

            var number = float.Parse(value.Substring(0, unitStart), NumberStyles.Float, CultureInfo.InvariantCulture);
            switch (value.Substring(unitStart))
            {
                case "dp":
                case "dip":
                    return number * metrics.Density;
                case "sp":
                    return number * metrics.ScaledDensity;
                case "pt":
                    return number * metrics.Xdpi / 72f;
                case "in":
                    return number * metrics.Xdpi;
                case "mm":
                    return number * metrics.Xdpi / 25.4f;
                default:
                    return number;
            }
        }
    }
}
