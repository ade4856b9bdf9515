/*
 * ImageView extension methods that load images from drawable, asset and raw resources, or invert
 * colours under a dark theme. SVGs are rendered with Svg.Skia into an SKBitmap sized in physical
 * pixels. CalcSize fills in the missing dimension from the SVG's aspect ratio, and CalcScale turns
 * the sizes into per-axis scale factors for drawing.
 */
using System;
using AndroidX.AppCompat.App;
using Android.Graphics;
using Android.Widget;
using Svg.Skia;
using SkiaSharp;
using SkiaSharp.Views.Android;
using System.IO;
using Xamarin.Essentials;

namespace PriteBex.Droid.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// Does nothing for a null view, when no top activity exists, or when the theme is not
        /// dark; a filter set earlier stays in place in those cases.
        /// </summary>
        public static void SwitchColorsWhenDarkMode(this ImageView imageView)
        {
            if (imageView == null)
            {
                return;
            }
            var currentActivity = AndroidApp.GetTopActivity();
            if (currentActivity == null || !currentActivity.IsDarkTheme())
                return;

            var cm = new ColorMatrix();
            // Maps each colour channel c to 255 - c and leaves alpha unchanged, so white (255)
            // becomes black (0).
            cm.Set(new float[]
            {
                -1, 0, 0, 0, 255,
                0, -1, 0, 0, 255,
                0, 0, -1, 0, 255,
                0, 0, 0, 1, 0
            });

            var filter = new ColorMatrixColorFilter(cm);
            imageView.SetColorFilter(filter);

        }

        /// <summary>
        /// Strips ".svg" and ".xml" anywhere in the name and ensures an "ic_" prefix, so "home.svg"
        /// becomes "ic_home". The result is then looked up as a drawable in the app package.
        /// </summary>
        public static void SetVectorXmlFromDrawableResource(this ImageView imageView, string resourceName)
        {
            if (string.IsNullOrWhiteSpace(resourceName))
            {
                return;
            }
            var name = resourceName.Replace(".svg", "");
            name = name.Replace(".xml", "");
            if (!name.StartsWith("ic_"))
            {
                name = "ic_" + name;
            }

            var resourceId = Platform.AppContext.Resources.GetIdentifier(name, "drawable", Platform.AppContext.PackageName);

            imageView.SetImageResource(resourceId);
        }


        public static void SetImageFromAssets(this ImageView imageView, string resourceName)
        {
            if (string.IsNullOrWhiteSpace(resourceName))
            {
                return;
            }

            // Decodes the asset as a 32-bit ARGB bitmap.
            var imageOptions = new BitmapFactory.Options
            {
                InPreferredConfig = Bitmap.Config.Argb8888
            };

            Bitmap bitmap;
            using (var stream = Platform.AppContext.Assets.Open(resourceName))
            {
                bitmap = BitmapFactory.DecodeStream(stream, null, imageOptions);
            }
            imageView.SetImageBitmap(bitmap);
            bitmap.Dispose();

        }

        /// <summary>
        /// Looks up the raw resource by name without ".svg" and parses it. The output bitmap has
        /// size times screenScaleFactor pixels. For example, a 24x24 SVG with width 48, height 0
        /// and factor 2 gives a 48x48 size, a scale of 4, and a 96x96 bitmap.
        /// </summary>
        public static void LoadSvgFromRawResources(this ImageView imageView, string svgName, double width, double height, float screenScaleFactor, Color? overideColor = null)
        {
            var name = svgName.Replace(".svg", "");
            int resourceId = Platform.AppContext.Resources.GetIdentifier(name, "raw", Platform.AppContext.PackageName);

            var svg = new SKSvg();
            using (Stream stream = Platform.AppContext.Resources.OpenRawResource(resourceId))
            {
                svg.Load(stream);
            }

            // calculate real dimensions
            var rawSize = svg.Picture.CullRect.Size;
            var size = CalcSize(rawSize, width, height);

            // calculate scale to match requested size
            var scale = CalcScale(rawSize, size, screenScaleFactor);
            var matrix = SKMatrix.CreateScale(scale.Item1, scale.Item2);
            // Pixel dimensions are truncated to int.
            using var bitmap = new SKBitmap((int)(size.Width * screenScaleFactor), (int)(size.Height * screenScaleFactor), false);
            using var canvas = new SKCanvas(bitmap);
            using var paint = new SKPaint();

            if (overideColor != null)
            {
                // SrcIn keeps the drawing's alpha and replaces its colour with the override
                // colour.
                paint.ColorFilter = SKColorFilter.CreateBlendMode(ToSKColor(overideColor.Value), SKBlendMode.SrcIn);
            }
            // Cleared to transparent so that areas the picture does not cover stay see-through.
            canvas.Clear(SKColors.Transparent);
            canvas.DrawPicture(svg.Picture, ref matrix, paint);

            imageView.SetImageBitmap(bitmap.ToBitmap());
        }

        /// <summary>
        /// Passes the Android colour's packed ARGB value straight into SKColor.
        /// </summary>
        private static SKColor ToSKColor(Android.Graphics.Color color) => new SKColor((uint)(int)color);

        /// <summary>
        /// If both width and height are 0 or less, the SVG's own size is kept. If only one is
        /// given, the other follows the aspect ratio: a 24x12 SVG with height 30 gives 60x30. If
        /// both are given, both are used, so the aspect ratio may change.
        /// </summary>
        private static SKSize CalcSize(SKSize size, double width, double height)
        {
            // no dynamic size
            if (width <= 0 && height <= 0)
            {
                return size;
            }

            // calculate size
            double wP, hP;
            if (width <= 0)
            {
                hP = height;
                wP = height * (size.Width / size.Height);
            }
            else if (height <= 0)
            {
                wP = width;
                hP = width * (size.Height / size.Width);
            }
            else
            {
                wP = width;
                hP = height;
            }

            return new SKSize((float)wP, (float)hP);
        }
        /// <summary>
        /// Each axis is scaled separately as desired * screenScale / original. For example, 24x12
        /// to 60x30 at scale 2 gives 5 and 5, and unequal factors stretch the picture.
        /// </summary>
        private static Tuple<float, float> CalcScale(SKSize originalSize, SKSize scaledSize, float screenScale)
        {
            //original drawable size
            var origWidth = originalSize.Width;
            var origHeight = originalSize.Height;

            // target bitmap size
            var desiredWidth = scaledSize.Width;
            var desiredHeight = scaledSize.Height;

            var scaleX = desiredWidth * screenScale / origWidth;
            var scaleY = desiredHeight * screenScale / origHeight;

            return new Tuple<float, float>(scaleX, scaleY);
        }
    }
}
