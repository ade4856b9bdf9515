// Stands in for Android.Graphics.Drawables: drawables hold what they would draw (a colour, a
// bitmap, an app drawable resource); nothing is drawn.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        private ICallback callback;
        private int[] state = Array.Empty<int>();

        public Drawable()
        {
        }

        /// <summary>The app drawable resource this drawable was loaded from, if any.</summary>
        internal string ResourceName { get; set; }

        public virtual bool IsStateful => false;

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public Rect Bounds { get; } = new Rect();

        public void SetCallback(ICallback cb)
        {
            callback = cb;
        }

        public bool SetState(int[] stateSet)
        {
            var changed = !state.SequenceEqual(stateSet ?? Array.Empty<int>());
            state = stateSet ?? Array.Empty<int>();
            if (changed)
            {
                // The callback is invalidated whenever the state set changes. On Android, setState
                // calls no invalidation itself and leaves it to onStateChange.
                callback?.InvalidateDrawable(this);
            }

            return changed && IsStateful;
        }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds.Set(left, top, right, bottom);
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        public override string ToString() => ResourceName != null ? $"{GetType().Name}({ResourceName})" : GetType().Name;

        /// <summary>The file of an app drawable resource (Resources/drawable*/name.*), or null.</summary>
        internal static string FileOf(int id)
        {
            var name = ResourceTable.NameOf("Drawable", id);
            var resources = Path.Combine(AndroidDevice.AppDir ?? string.Empty, "Resources");
            if (name == null || !Directory.Exists(resources))
            {
                return null;
            }

            return Directory.GetDirectories(resources, "drawable*")
                .OrderBy(d => d.Length)
                .SelectMany(Directory.GetFiles)
                .FirstOrDefault(f => string.Equals(Path.GetFileName(f).Split('.')[0], name, StringComparison.OrdinalIgnoreCase));
        }

        internal static Drawable FromResource(Context context, int id)
        {
            if (ResourceTable.NameOf("Color", id) != null)
            {
                return new ColorDrawable(new Color(context.Resources.GetColor(id)));
            }

            var name = ResourceTable.NameOf("Drawable", id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            var file = FileOf(id) ?? throw new Resources.NotFoundException($"Drawable {name} with resource ID #0x{id:x}: no file Resources/drawable/{name}.*");
            Drawable drawable;
            if (file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
            {
                using (var stream = File.OpenRead(file))
                {
                    var bitmap = BitmapFactory.DecodeStream(stream, null, null);
                    drawable = bitmap != null ? new BitmapDrawable(bitmap) : new Drawable();
                }
            }
            else
            {
                // XML drawables (shapes, selectors, vectors) become an empty Drawable that carries
                // only its resource name, unlike Android, which inflates them into their real
                // drawable classes.
                drawable = new Drawable();
            }

            drawable.ResourceName = name;
            return drawable;
        }

        /// <summary>A drawable from an XML value: #colour, @color/x, @drawable/x; null for theme attributes.</summary>
        internal static Drawable FromReference(Context context, string value)
        {
            // Theme attributes give null here rather than being resolved through the theme as
            // Android does. @android:drawable references likewise become an empty Drawable named
            // after the reference.
            if (value.StartsWith("?", StringComparison.Ordinal) || value == "@null")
            {
                return null;
            }

            if (value.StartsWith("@android:drawable/", StringComparison.Ordinal))
            {
                return new Drawable { ResourceName = value.Substring(1) };
            }

            if (value.StartsWith("#", StringComparison.Ordinal) || value.StartsWith("@color/", StringComparison.Ordinal) || value.StartsWith("@android:color/", StringComparison.Ordinal))
            {
                return new ColorDrawable(new Color(ResourceTable.ParseColor(value)));
            }

            var id = ResourceTable.IdOfReference(value);
            return id == 0 ? null : FromResource(context, id);
        }

        public interface ICallback : Android.Runtime.IJavaObject
        {
            void InvalidateDrawable(Drawable who);
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public override string ToString() => $"ColorDrawable({Color})";
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }

    public enum ShapeType
    {
        Oval = 1,
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }

        public int Color { get; private set; }

        public int StrokeWidth { get; private set; }

        public int StrokeColor { get; private set; }

        public void SetShape(ShapeType shape)
        {
            Shape = shape;
        }

        public void SetColor(int argb)
        {
            Color = argb;
        }

        public void SetStroke(int width, int color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }
}
