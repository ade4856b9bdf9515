/*
 * Contract for asynchronously producing a background Bitmap for a given Activity.
 */
using Android.App;
using Android.Graphics;
using System.Threading.Tasks;

namespace PriteBex.Droid.Services
{
    public interface IImageService
    {
        Task<Bitmap> GetBackgroundBitmap(Activity activity);
    }
}
