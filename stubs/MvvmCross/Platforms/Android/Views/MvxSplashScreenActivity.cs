// Stands in for MvvmCross's splash screen (MvvmCross.Platforms.Android.Views): shows its layout,
// runs the setup, then starts the app (IMvxAppStart) unless it has been started already.
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Util;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public class MvxSplashScreenActivity : MvxActivity
    {
        private readonly int? resourceId;
        private Bundle bundle;

        protected MvxSplashScreenActivity(int resourceId)
        {
            this.resourceId = resourceId;
        }

        protected MvxSplashScreenActivity(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The app start is posted to the main looper, so it runs once this activity has been
        /// created and shown.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            RequestWindowFeatures();
            this.bundle = bundle;
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();

            base.OnCreate(bundle);
            if (resourceId.HasValue)
            {
                SetContentView(resourceId.Value);
            }

            new Handler(Looper.MainLooper).Post(CompleteInitialization);
        }

        /// <summary>
        /// The splash screen asks for no window features of its own; a derived splash screen asks
        /// for its own here.
        /// </summary>
        protected virtual void RequestWindowFeatures()
        {
        }

        public virtual Task InitializationComplete()
        {
            return RunAppStartAsync(bundle);
        }

        protected virtual async Task RunAppStartAsync(Bundle bundle)
        {
            if (Mvx.IoCProvider.TryResolve<IMvxAppStart>(out var startup))
            {
                if (!startup.IsStarted)
                {
                    await startup.StartAsync(GetAppStartHint(bundle));
                }
                else
                {
                    Finish();
                }
            }
        }

        protected virtual object GetAppStartHint(object hint = null)
        {
            return hint;
        }

        private async void CompleteInitialization()
        {
            try
            {
                await InitializationComplete();
            }
            catch (Exception exception)
            {
                Log.Error("MvxSplashScreenActivity", $"App start failed: {exception}");
                throw;
            }
        }
    }
}
