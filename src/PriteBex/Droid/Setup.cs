/*
 * Sets up the MvvmCross Android host. It fills the IoC container with platform services and lets
 * the core application initialise its services before settings are built. Logging goes through a
 * Serilog logger that writes to the Android log, and custom control properties and a named binding
 * are mapped to target binding classes. InitializeFirstChance runs early in MvvmCross setup, so
 * what it registers can later be resolved by the core app and by activities such as the splash
 * screen. CreateLogFactory assigns the static Serilog logger that both the factory and the
 * provider read.
 */
using System;
using Android.Content;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Core;
using Serilog;
using Serilog.Events;
using Serilog.Extensions.Logging;
using VelroZa.Core;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Recorder;
using VelroZa.Core.Services;
using VelroZa.Core.SpeechRecognition;
using VelroZa.Services;
using PriteBex.Droid.Services;
using PriteBex.Droid.Helpers;
using Microsoft.Extensions.Logging;
using Plugin.StoreReview;

namespace PriteBex.Droid
{
    public class Setup : MvxAndroidSetup<AndroidApp>
    {
        public Setup()
        {
        }

        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            base.InitializeFirstChance(iocProvider);

            // Built and initialised with the application context straight away and registered as
            // an instance, so every resolve returns this same object; the splash screen looks it
            // up by interface.
            var analyticsService = new FirebaseAnalyticsService();
            analyticsService.Init(this.ApplicationContext);
            Mvx.IoCProvider.RegisterSingleton<IFirebaseAnalyticsService>(analyticsService);
            new UnhandledExceptionHook().Install();
            // The hub is registered as one shared instance, so every publisher and subscriber that
            // resolves IMvxMessenger uses the same hub.
            Mvx.IoCProvider.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());

            // Lazy singletons are constructed on first resolve, with constructor arguments taken
            // from the container, and that instance is returned afterwards.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDeviceInfo, DeviceInfoService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUiTourService, UiTourService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserInterfaceController, UserInterfaceController>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IKeepAliveService, KeepAliveService>();

            // These services take the application context as a constructor argument, so they are
            // built here and registered as ready instances.
            var toastDisplayer = new ToastDisplayer(this.ApplicationContext);
            Mvx.IoCProvider.RegisterSingleton<IToastDisplayer>(toastDisplayer);

            var speechRecognizer = new SpeechRecognizerWrapper(this.ApplicationContext);
            Mvx.IoCProvider.RegisterSingleton<ISpeechRecognizerWrapper>(speechRecognizer);

            // A new SecureKeyStorage is passed straight in and is not itself registered in the
            // container.
            var purchaseService = new PurchaseService(this.ApplicationContext, new SecureKeyStorage());
            Mvx.IoCProvider.RegisterSingleton<IPurchaseService>(purchaseService);

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRateService, RateService>();

            var mailService = new MailService(this.ApplicationContext);
            Mvx.IoCProvider.RegisterSingleton<IMailService>(mailService);

            // RegisterType gives a new instance on every resolve, unlike the singletons above, so
            // state is not shared between the objects that resolve these.
            Mvx.IoCProvider.RegisterType<IShareService, ShareService>();

            Mvx.IoCProvider.RegisterType<IAudioRecorder, AudioRecordService>();
            Mvx.IoCProvider.RegisterType<IManifestService, ManifestService>();
            Mvx.IoCProvider.RegisterType<IPickerService, PickerService>();
            Mvx.IoCProvider.RegisterType<IImageService, ImageService>();
            Mvx.IoCProvider.RegisterType<IAzureBlobConnection, AzureBlobConnection>();
            Mvx.IoCProvider.RegisterType<IScannerService, ScannerService>();
        }

        /// <summary>
        /// Core services are initialised before the settings are built; if the registered
        /// application is not VelroZa.Core.App, the call is skipped.
        /// </summary>
        protected override IMvxSettings InitializeSettings(IMvxIoCProvider iocProvider)
        {
            (iocProvider.GetSingleton<MvvmCross.ViewModels.IMvxApplication>() as VelroZa.Core.App)?.InitializeServices();

            return base.InitializeSettings(iocProvider);
        }

        public override void InitializeSecondary()
        {
            base.InitializeSecondary();
        }

        protected override ILoggerProvider CreateLogProvider()
        {
            return new SerilogLoggerProvider();
        }

        protected override ILoggerFactory CreateLogFactory()
        {
            // The minimum level is Debug, so a Verbose event is dropped before it reaches the sink
            // even though the Android log sink accepts Verbose; Debug and higher pass both. The :l
            // format writes message and exception strings without quotes.
            Serilog.Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.AndroidLog(LogEventLevel.Verbose, "[{Level}] {Message:l}{NewLine:l}{Exception:l}", null)
                .CreateLogger();

            // With no logger passed, this factory and the provider from CreateLogProvider write to
            // the static Serilog.Log.Logger, so the assignment above must come first.
            return new SerilogLoggerFactory();
        }

        /// <summary>
        /// Each registration ties a named property of a custom control to its target binding class,
        /// so a layout binding on ValueBar.Score, for example, goes through
        /// ValueBarScoreTargetBinding.
        /// </summary>
        protected override void FillTargetFactories(MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);

            registry.RegisterPropertyInfoBindingFactory(typeof(Controls.ValueBarMoodTargetBinding), typeof(Controls.ValueBar), nameof(Controls.ValueBar.MoodData));
            registry.RegisterPropertyInfoBindingFactory(typeof(Controls.ValueBarScoreTargetBinding), typeof(Controls.ValueBar), nameof(Controls.ValueBar.Score));
            registry.RegisterPropertyInfoBindingFactory(typeof(Controls.ValueBarIsLockedTargetBinding), typeof(Controls.ValueBar), nameof(Controls.ValueBar.IsLocked));
            registry.RegisterPropertyInfoBindingFactory(typeof(Controls.ValueBarIsTooltipLockedTargetBinding), typeof(Controls.ValueBar), nameof(Controls.ValueBar.IsToolTipLocked));

            registry.RegisterPropertyInfoBindingFactory(typeof(Controls.MicrophoneVolumeTargetBinding), typeof(Controls.MicrophoneButton), nameof(Controls.MicrophoneButton.Volume));
            registry.RegisterPropertyInfoBindingFactory(typeof(Controls.MicrophoneIsLockedTargetBinding), typeof(Controls.MicrophoneButton), nameof(Controls.MicrophoneButton.IsMicBtnLocked));

            // A named custom binding for any TextView; each bound view gets its own new
            // TextResourceTargetBinding.
            registry.RegisterCustomBindingFactory(TextResourceTargetBinding.BindingName, (Android.Widget.TextView view) => new TextResourceTargetBinding(view));
        }
    }
}
