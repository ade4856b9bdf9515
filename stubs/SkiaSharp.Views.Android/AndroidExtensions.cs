// Stands in for SkiaSharp.Views.Android's conversions (SkiaSharp.Views.Android.AndroidExtensions): a
// Skia bitmap as an Android bitmap.
using Android.Graphics;
using SkiaSharp;

namespace SkiaSharp.Views.Android
{
    public static class AndroidExtensions
    {
        /// <summary>
        /// An Android bitmap of the same width and height.
        /// </summary>
        public static Bitmap ToBitmap(this SKBitmap skiaBitmap)
        {
            return Bitmap.CreateBitmap(skiaBitmap.Width, skiaBitmap.Height, Bitmap.Config.Argb8888);
        }
    }
}
