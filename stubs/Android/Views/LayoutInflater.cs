// Stands in for Android.Views.LayoutInflater: builds view trees from the app's
// Resources/layout/*.xml, each view through its (Context, IAttributeSet) constructor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        /// <summary>
        /// Lookups ignore case, so &lt;textview&gt; can find Android.Widget.TextView, where Android
        /// needs class names to match exactly.
        /// </summary>
        private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, XDocument> layouts = new Dictionary<string, XDocument>();

        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        /// <summary>Raised after each view is created from XML (attributes applied, added to its parent), in document order.</summary>
        public static event Action<View, IAttributeSet> ViewInflated;

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            // Android throws an AssertionError when the context offers no inflater service; here a
            // new inflater is made instead.
            return context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater ?? new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var (element, file) = Load(resource);
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }

                InflateChildren(element, root, file);
                return root;
            }

            var view = InflateElement(element, file, (v, attrs) =>
            {
                if (root != null)
                {
                    var lp = root.GenerateLayoutParams(attrs);
                    if (attachToRoot)
                    {
                        root.AddView(v, lp);
                    }
                    else
                    {
                        v.LayoutParameters = lp;
                    }
                }
            });

            return attachToRoot && root != null ? root : view;
        }

        private static (XElement, string) Load(int resource)
        {
            var name = ResourceTable.NameOf("Layout", resource) ?? throw new Resources.NotFoundException($"Resource ID #0x{resource:x} is not a layout");
            if (!layouts.TryGetValue(name, out var document))
            {
                var file = ResourceTable.FileOf("layout", name, "*.xml");
                if (file == null)
                {
                    throw new Resources.NotFoundException($"Resource ID #0x{resource:x} (layout/{name}): no file Resources/layout/{name}.xml");
                }

                document = XDocument.Load(file, LoadOptions.SetLineInfo);
                document.Root.AddAnnotation(Path.GetFileName(file));
                layouts[name] = document;
            }

            return (document.Root, document.Root.Annotation<string>());
        }

        private void InflateChildren(XElement parentElement, ViewGroup parent, string file)
        {
            foreach (var element in parentElement.Elements())
            {
                switch (element.Name.LocalName)
                {
                    // Both tags are skipped. On Android, requestFocus gives focus to the parent
                    // view and tag sets a keyed tag on it; here neither has any effect.
                    case "requestFocus":
                    case "tag":
                        continue;
                    case "include":
                        Include(element, parent, file);
                        continue;
                }

                InflateElement(element, file, (view, attrs) => parent.AddView(view, parent.GenerateLayoutParams(attrs)));
            }
        }

        /// <summary>
        /// Creates the view of <paramref name="element"/>, lets <paramref name="place"/> put it into its
        /// parent, raises ViewInflated and inflates the element's children into it.
        /// </summary>
        private View InflateElement(XElement element, string file, Action<View, AttributeSet> place)
        {
            var attrs = new AttributeSet(element, file);
            var view = CreateView(element, attrs);
            // The view is added to its parent before its children are inflated, while Android
            // inflates the children first and adds the view afterwards. OnFinishInflate is never
            // called here.
            place(view, attrs);
            ViewInflated?.Invoke(view, attrs);
            if (view is ViewGroup group)
            {
                InflateChildren(element, group, file);
            }

            return view;
        }

        private void Include(XElement include, ViewGroup parent, string file)
        {
            var includeAttrs = new AttributeSet(include, file);
            var layout = ResourceTable.IdOfReference((string)include.Attribute("layout"));
            if (layout == 0)
            {
                throw new InflateException($"Binary XML file {file} line #{includeAttrs.LineNumber}: You must specify a valid layout reference. The layout ID {(string)include.Attribute("layout")} is not valid.");
            }

            var (element, includedFile) = Load(layout);
            if (element.Name.LocalName == "merge")
            {
                InflateChildren(element, parent, includedFile);
                return;
            }

            InflateElement(element, includedFile, (view, attrs) =>
            {
                var lp = includeAttrs.Android("layout_width") != null && includeAttrs.Android("layout_height") != null
                    ? parent.GenerateLayoutParams(includeAttrs)
                    : parent.GenerateLayoutParams(attrs);
                var id = includeAttrs.Android("id");
                if (id != null)
                {
                    view.Id = ResourceTable.IdOfReference(id);
                }

                if (View.VisibilityOf(includeAttrs.Android("visibility")) is ViewStates visibility)
                {
                    view.Visibility = visibility;
                }

                parent.AddView(view, lp);
            });
        }

        private View CreateView(XElement element, AttributeSet attrs)
        {
            var name = element.Name.LocalName;
            if (name == "view")
            {
                name = (string)element.Attribute("class") ?? name;
            }

            var type = ResolveType(name)
                ?? throw new InflateException($"Binary XML file {attrs.File} line #{attrs.LineNumber}: Error inflating class {name}: no such view class");
            var constructor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null)
                ?? throw new InflateException($"Binary XML file {attrs.File} line #{attrs.LineNumber}: Error inflating class {name}: {type.FullName} has no (Context, IAttributeSet) constructor");
            try
            {
                return (View)constructor.Invoke(new object[] { Context, attrs });
            }
            catch (TargetInvocationException e)
            {
                Log.Error("LayoutInflater", $"Binary XML file {attrs.File} line #{attrs.LineNumber}: Error inflating class {name}\n{e.InnerException}");
                throw new InflateException($"Binary XML file {attrs.File} line #{attrs.LineNumber}: Error inflating class {name}: {e.InnerException}");
            }
        }

        /// <summary>
        /// A name without a dot is Android.Widget.X (else Android.Views.X, Android.Webkit.X); a
        /// dotted name is matched case-insensitively against the full names of loaded types, with
        /// the Java prefixes androidx. and com.google.android.material. mapped.
        /// </summary>
        internal static Type ResolveType(string name)
        {
            var candidates = new List<string>();
            // The Android.App namespace is not tried for undotted names, though Android's phone
            // inflater also searches android.app.
            if (!name.Contains('.'))
            {
                candidates.Add("Android.Widget." + name);
                candidates.Add("Android.Views." + name);
                candidates.Add("Android.Webkit." + name);
            }
            else if (name.StartsWith("androidx.", StringComparison.Ordinal))
            {
                candidates.Add("AndroidX." + name.Substring("androidx.".Length));
            }
            else if (name.StartsWith("com.google.android.material.", StringComparison.Ordinal))
            {
                candidates.Add("Google.Android.Material." + name.Substring("com.google.android.material.".Length));
            }
            else
            {
                candidates.Add(name);
            }

            lock (typesByName)
            {
                foreach (var pass in new[] { false, true })
                {
                    if (pass)
                    {
                        IndexLoadedTypes();
                    }

                    foreach (var candidate in candidates)
                    {
                        if (typesByName.TryGetValue(candidate, out var type))
                        {
                            return type;
                        }
                    }
                }
            }

            return null;
        }

        private static void IndexLoadedTypes()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            if (AndroidDevice.AppAssembly != null && !assemblies.Contains(AndroidDevice.AppAssembly))
            {
                assemblies.Add(AndroidDevice.AppAssembly);
            }

            foreach (var assembly in assemblies.Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (var type in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.FullName != null))
                {
                    typesByName.TryAdd(type.FullName.Replace('+', '.'), type);
                }
            }
        }
    }
}
