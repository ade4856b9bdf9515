// Stands in for Android.Graphics.Bitmap and BitmapFactory: a bitmap is only its size; decoding
// reads the size from the PNG (or JPEG) header.
using System;
using System.IO;
using Android.App;
using Android.Content.Res;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }

            Width = width;
            Height = height;
            BitmapConfig = config;
        }

        public int Width { get; }

        public int Height { get; }

        internal Config BitmapConfig { get; }

        internal bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, config);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            // The filter flag is ignored and no pixels are copied; the result only carries the new
            // size and the source's Config. On Android, a scaled copy of the image is made.
            return new Bitmap(dstWidth, dstHeight, src.BitmapConfig);
        }

        public void Recycle()
        {
            IsRecycled = true;
        }

        public sealed class Config : Java.Lang.Object
        {
            private readonly string name;

            private Config(string name)
            {
                this.name = name;
            }

            public static Config Argb8888 { get; } = new Config("ARGB_8888");

            public override string ToString() => name;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public Bitmap.Config InPreferredConfig { get; set; }

            public bool InJustDecodeBounds { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }

        /// <summary>Reads the image size from the stream; null when it is no PNG/JPEG (or only bounds were asked for).</summary>
        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            // Only PNG and JPEG headers are recognised, so GIF, BMP or WebP streams give null here
            // even though Android's BitmapFactory decodes them. outPadding is never filled, unlike
            // Android, which sets it for nine-patch images.
            if (stream == null || !TryReadSize(stream, out var width, out var height))
            {
                if (opts != null)
                {
                    opts.OutWidth = -1;
                    opts.OutHeight = -1;
                }

                return null;
            }

            if (opts != null)
            {
                opts.OutWidth = width;
                opts.OutHeight = height;
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
            }

            return new Bitmap(width, height, opts?.InPreferredConfig ?? Bitmap.Config.Argb8888);
        }

        /// <summary>Decodes a bitmap drawable of the app (Resources/drawable*/name.png); null for vector drawables.</summary>
        public static Bitmap DecodeResource(Resources res, int id)
        {
            var file = Drawables.Drawable.FileOf(id);
            if (file == null)
            {
                return null;
            }

            using (var stream = File.OpenRead(file))
            {
                return DecodeStream(stream, null, null);
            }
        }

        private static bool TryReadSize(Stream stream, out int width, out int height)
        {
            width = height = 0;
            var header = new byte[24];
            var read = 0;
            int n;
            while (read < header.Length && (n = stream.Read(header, read, header.Length - read)) > 0)
            {
                read += n;
            }

            if (read >= 24 && header[0] == 0x89 && header[1] == 'P' && header[2] == 'N' && header[3] == 'G')
            {
                width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
                height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
                return width > 0 && height > 0;
            }

            if (read >= 4 && header[0] == 0xFF && header[1] == 0xD8)
            {
                return TryReadJpegSize(stream, header, read, out width, out height);
            }

            return false;
        }

        private static bool TryReadJpegSize(Stream stream, byte[] header, int read, out int width, out int height)
        {
            width = height = 0;
            using (var rest = new MemoryStream())
            {
                rest.Write(header, 0, read);
                stream.CopyTo(rest);
                var data = rest.ToArray();
                var i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF)
                    {
                        return false;
                    }

                    var marker = data[i + 1];
                    var length = data[i + 2] << 8 | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = data[i + 5] << 8 | data[i + 6];
                        width = data[i + 7] << 8 | data[i + 8];
                        return width > 0 && height > 0;
                    }

                    i += 2 + length;
                }
            }

            return false;
        }
    }
}
