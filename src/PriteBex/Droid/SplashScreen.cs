/*
 * Launcher activity that shows the splash layout while MvvmCross initialises, then starts the app
 * once. It also handles http view links under the coupon path: a launch that carries a data URL
 * hands that URL to the coupon service before startup continues. When the analytics service can be
 * resolved, startup progress and failures are sent to it as debug events.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using PriteBex.Droid.Helpers;
using MvvmCross.Platforms.Android.Views;
using Plugin.InAppBilling;

namespace PriteBex.Droid
{
    [Activity(Label = "@string/ApplicationName", NoHistory = true, MainLauncher = true, Exported = true, Theme = "@style/Theme.Splash", ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
                  Categories = new[] { Android.Content.Intent.CategoryBrowsable, Android.Content.Intent.CategoryDefault },
                  AutoVerify = true,
                  DataScheme = "http",
                  DataHost = "app.example",
                  DataPathPrefix = "/coupon")]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen()
            : base(Resource.Layout.SplashScreen)
        {
        }

        // Used by the runtime to wrap an existing Java object; it passes the handle on without
        // setting the layout.
        public SplashScreen(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            RequestWindowFeatures();
            // Setup must be loaded before the IoC container is used below to resolve the coupon
            // service.
            MvxAndroidSetupHelper.EnsureMvxLoaded(this.ApplicationContext);

            // A launch through the link filter carries the URL here; a plain launcher start has no
            // data and skips this.
            if (!String.IsNullOrWhiteSpace(this.Intent?.DataString))
            {
                var couponService = MvvmCross.Mvx.IoCProvider.Resolve<VelroZa.Core.Services.ICouponService>();
                couponService.RegisterStartUrl(this.Intent?.DataString);
            }

            // The start URL is stored before the base class continues with initialisation.
            base.OnCreate(bundle);
        }

        public override Task InitializationComplete()
        {
            if (MvvmCross.Mvx.IoCProvider.TryResolve<VelroZa.Core.Diagnostics.IFirebaseAnalyticsService>(out var analyticsService))
            {
                analyticsService.LogEvent(VelroZa.Core.Diagnostics.FirebaseEvents.DebugInfo, new System.Collections.Generic.Dictionary<string, string>() {
                    { "action", $"{nameof(SplashScreen)} {nameof(InitializationComplete)}()" }
                });
            }

            return base.InitializationComplete();
        }

        protected override async Task RunAppStartAsync(Bundle bundle)
        {
            // Stays null when the service is not registered; each log call below uses ?. for that
            // case.
            VelroZa.Core.Diagnostics.IFirebaseAnalyticsService analyticsService = null;
            if (MvvmCross.Mvx.IoCProvider.CanResolve<VelroZa.Core.Diagnostics.IFirebaseAnalyticsService>())
            {
                analyticsService = MvvmCross.Mvx.IoCProvider.Resolve<VelroZa.Core.Diagnostics.IFirebaseAnalyticsService>();
            }

            analyticsService?.LogEvent(VelroZa.Core.Diagnostics.FirebaseEvents.DebugInfo, new System.Collections.Generic.Dictionary<string, string>() {
                { "action", $"{nameof(RunAppStartAsync)}()" }
            });

            // If no IMvxAppStart can be resolved, nothing is started.
            if (MvvmCross.Mvx.IoCProvider.TryResolve<MvvmCross.ViewModels.IMvxAppStart>(out var startup))
            {
                try
                {
                    // A second launch while the app is already started finishes the splash instead
                    // of starting again.
                    if (!startup.IsStarted)
                    {
                        analyticsService?.LogEvent(VelroZa.Core.Diagnostics.FirebaseEvents.DebugInfo, new System.Collections.Generic.Dictionary<string, string>() {
                            { "action", $"{nameof(RunAppStartAsync)}() !startup.IsStarted" }
                        });
                        await startup.StartAsync(GetAppStartHint(bundle));
                    }
                    else
                    {
                        analyticsService?.LogEvent(VelroZa.Core.Diagnostics.FirebaseEvents.DebugInfo, new System.Collections.Generic.Dictionary<string, string>() {
                            { "action", $"{nameof(RunAppStartAsync)}() startup.IsStarted" }
                        });
                        Finish();
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged and then rethrown, so the error still reaches the
                    // caller.
                    analyticsService?.LogError(ex, $"{nameof(RunAppStartAsync)}() {nameof(Exception)}");
                    throw;
                }
            }
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();

            // After the base call, this clears the window background, disposes this activity's
            // managed peer and forces a collection.
            this.Window.SetBackgroundDrawable(null);
            Dispose();
            GC.Collect();
        }
    }
}
