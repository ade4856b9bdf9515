/*
 * Produces the app's background drawable scaled to the full display size, working off the UI
 * thread.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;

namespace PriteBex.Droid.Services
{
    public class ImageService : IImageService, IDisposable
    {
        private Bitmap backgroundBitmap;

        public Task<Bitmap> GetBackgroundBitmap(Activity activity)
        {
            // Each call decodes and scales anew on a thread-pool task, and the scaled bitmap goes
            // only to the caller. The width and height come from the display size of the activity
            // passed in.
            return Task.Run(() =>
            {
                var size = new Point();
                activity.WindowManager.DefaultDisplay.GetSize(size);
                var bitmap = BitmapFactory.DecodeResource(activity.Resources, Resource.Drawable.background);
                return Bitmap.CreateScaledBitmap(bitmap, size.X, size.Y, true);
            });
        }

        /// <summary>
        /// Recycles and disposes only the bitmap held in the field, if one is set.
        /// </summary>
        public void Dispose()
        {
            this.backgroundBitmap?.Recycle();
            this.backgroundBitmap?.Dispose();
        }
    }
}
