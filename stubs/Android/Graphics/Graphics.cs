// Stands in for Android.Graphics' geometry, typefaces, canvas, paints and colour filters: plain
// values, as nothing is drawn on the device.
using System;
using Android.Content.Res;

namespace Android.Graphics
{
    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public Point()
        {
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect()
        {
        }

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public void Offset(int dx, int dy)
        {
            Left += dx;
            Right += dx;
            Top += dy;
            Bottom += dy;
        }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;
    }

    public enum TypefaceStyle
    {
        Normal = 0,
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string source, TypefaceStyle style)
        {
            Source = source;
            Style = style;
        }

        public static Typeface SansSerif { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        /// <summary>Where the font came from (a family name or an asset path).</summary>
        public string Source { get; }

        public TypefaceStyle Style { get; }

        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            try
            {
                mgr.PathOf(path);
            }
            catch (System.IO.FileNotFoundException)
            {
                throw new Java.Lang.Exception("Font asset not found " + path);
            }

            return new Typeface(path, TypefaceStyle.Normal);
        }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            return new Typeface(family?.Source ?? "sans-serif", style);
        }
    }

    public class Canvas : Java.Lang.Object
    {
        private int saveCount = 1;

        public int Save() => saveCount++;

        public void Restore()
        {
            if (saveCount <= 1)
            {
                throw new InvalidOperationException("Underflow in restore - more restores than saves");
            }

            saveCount--;
        }

        public void Translate(float dx, float dy)
        {
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }

        public Typeface Typeface { get; private set; }

        public Typeface SetTypeface(Typeface typeface)
        {
            Typeface = typeface;
            return typeface;
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    internal sealed class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class ColorMatrix : Java.Lang.Object
    {
        private readonly float[] array = { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 };

        public void Set(float[] src)
        {
            Array.Copy(src, array, array.Length);
        }
    }

    public class ColorMatrixColorFilter : ColorFilter
    {
        /// <summary>
        /// The matrix is ignored, so this filter carries no colour transform. Android's
        /// ColorMatrixColorFilter copies the matrix and applies it when drawing.
        /// </summary>
        public ColorMatrixColorFilter(ColorMatrix matrix)
        {
        }
    }
}
