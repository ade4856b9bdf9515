// Stands in for Plugin.StoreReview (Plugin.StoreReview.CrossStoreReview, IStoreReview): opens the
// store's page of the app through the device, which prints it as an intent for another app.
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        void OpenStoreReviewPage(string appId);

        Task RequestReview(bool testMode);
    }

    public static class CrossStoreReview
    {
        private static readonly IStoreReview current = new StoreReview();

        public static IStoreReview Current
        {
            get { return current; }
        }

        private class StoreReview : IStoreReview
        {
            /// <summary>
            /// Opens the store's page of appId (a package name).
            /// </summary>
            public void OpenStoreReviewPage(string appId)
            {
                var intent = new Intent(Intent.ActionView);
                intent.SetData(Android.Net.Uri.Parse("market://details?id=" + appId));
                Application.Context.StartActivity(intent);
            }

            /// <summary>
            /// The store's review sheet for this app; testMode changes nothing on this device.
            /// </summary>
            public Task RequestReview(bool testMode)
            {
                OpenStoreReviewPage(Application.Context.PackageName);
                return Task.CompletedTask;
            }
        }
    }
}
