/*
 * MvvmCross application that, on construction, registers the core services as IoC singletons and
 * starts Xamarin.Essentials version tracking, then on Initialize makes MoodOverviewViewModel the
 * start view model. InitializeServices resolves the purchase service, which RegisterServices does
 * not register, so it must already be registered before that call.
 * EnsurePeripheralsAreInitializedAsync is a separate static step that waits for string resources
 * to load.
 */
using System.Threading.Tasks;
using VelroZa.Core.Data;
using VelroZa.Core.RawAudio;
using VelroZa.Core.Recorder;
using VelroZa.Core.Services;
using VelroZa.Core.ViewModels;
using VelroZa.Core.WordRecognition;
using VelroZa.Services;
using MvvmCross;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace VelroZa.Core
{
    public class App : MvxApplication
    {
        public App()
        {
            RegisterServices();

            VersionTracking.Track();
        }

        public static async Task EnsurePeripheralsAreInitializedAsync()
        {
            await StringResources.EnsureResourcesAreLoadedAsync();
        }

        private void RegisterServices()
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICouponService, CouponService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAudioSampleProvider, AudioSampleProvider>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILanguageSelectionService, LanguageSelectionService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITourService, TourService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITrialService, TrialService>();
            // Unlike the lazy registrations, this builds the regulator at once, so its constructor
            // sets RecognitionParameters.SilentRmsThreshold while the app is being constructed.
            Mvx.IoCProvider.ConstructAndRegisterSingleton<ILoudnessLimitsRegulator, LoudnessLimitsRegulator>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDialogService, DialogService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITourService, TourService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserRequestService, UserRequestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISecureKeyService, SecureKeyService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IBabyCryController, BabyCryController>();
        }

        public void InitializeServices()
        {
            // Resolve fails if no IPurchaseService has been registered by this point.
            var purchaseService = Mvx.IoCProvider.Resolve<IPurchaseService>();
            purchaseService.Init();
        }

        public override void Initialize()
        {
            base.Initialize();
            RegisterAppStart<MoodOverviewViewModel>();
        }
    }
}
