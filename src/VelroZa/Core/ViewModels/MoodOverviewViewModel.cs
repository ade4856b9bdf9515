/*
 * Drives the mood overview screen. It starts and stops a cry recognition controller and turns the
 * controller's events into five mood scores, up to two highlighted significant moods, a coach
 * message and a volume meter. Startup runs in order: Initialize prepares peripherals and mood
 * data, and Start bumps start counters and fires a silent purchase check. When the view appears,
 * trial messages are subscribed and a chain of required first-run dialogs runs once. The
 * controller is resolved and wired in EnsureInnitializedAsync, which EnableRecording awaits first;
 * the controller's handlers post every bound update to the UI thread. Stopping a recording adds
 * its length to trial usage.
 */
using VelroZa.Services;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.RawAudio;
using VelroZa.Core.Data;
using VelroZa.Core.Services;
using MvvmCross;
using MvvmCross.Commands;
using System;
using VelroZa.Core.Common;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Windows.Input;
using MyToolkit.MVVM;
using VelroZa.Core.WordRecognition;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VelroZa.Core.Settings;
using Xamarin.Essentials;
using VelroZa.Core.Diagnostics;

namespace VelroZa.Core.ViewModels
{
    public class MoodOverviewViewModel : MvxViewModel
    {
        /// <summary>
        /// Values accepted by OpenOptionCommand; OpenMenuOption maps each named option to one
        /// command, while Unknown falls through to the default case and opens the not-implemented
        /// dialog.
        /// </summary>
        public enum MenuOptions
        {
            Unknown,
            About,
            HowItWorks,
            Disclaimer,
            Purchase,
            Rate,
            Feedback,
            RecoverPurchase,
            Share,
            HowToUse,
            Language,
            Appendix
        }

        private bool isDebugEnabled = false;
        /// <summary>
        /// Threshold on the controller's raw integer mood score, before the division by 100; a mood
        /// must be strictly above 40 to be highlighted, so a score of exactly 40 yields no
        /// highlight.
        /// </summary>
        private const int MinValueSignificantMood = 40;
        /// <summary>
        /// Lower and upper ends of the decibel window shown on the meter, measured after shifting
        /// by LowestPossibleDecibel; the window is 30 units wide.
        /// </summary>
        private static double lowestValidDb = 54;
        private static double highestValidDb = 84;
        private static double scaleToHundredFactor = 100 / (highestValidDb - lowestValidDb);
        private static double scaleToTenThousandFactor = 10000 / (highestValidDb - lowestValidDb);
        /// <summary>
        /// (84 - 54) / 10 = 3; OnRmsUpdated divides the clamped 0..30 value by this.
        /// </summary>
        private static double scaleToTenFactor = (highestValidDb - lowestValidDb) / 10;

        /// <summary>
        /// Filled once by InitializeMoods from the repository; these auto-properties raise no
        /// change notification, so bindings must read them after Initialize has run.
        /// </summary>
        public MoodData HungryData { get; private set; }
        public MoodData WindyData { get; private set; }
        public MoodData SleepyData { get; private set; }
        public MoodData IrritatedData { get; private set; }
        public MoodData BurpyData { get; private set; }

        #region Score Properties
        /// <summary>
        /// Set only when the controller has really started recording;
        /// StoreRecordingTimeSpanForTrial resets it to DateTime.MinValue (also its initial value)
        /// so the same span is never counted twice.
        /// </summary>
        private DateTime recordingStartTime;
        /// <summary>
        /// Stays null until EnsureInnitializedAsync resolves it, which is why DisableRecording
        /// checks for null first.
        /// </summary>
        private IBabyCryController babyCryController;
        private bool isRecording;
        private double hungryScore;
        private double windyScore;
        private double sleepyScore;
        private double irritatedScore;
        private double burpyScore;
        private string coachMessage;
        private bool isCoachMessageWarning;
        /// <summary>
        /// Last quality state posted by OnRecognitionStateChanged; SetCoachMessage reads it, and
        /// before any report it holds the enum's default value.
        /// </summary>
        private QualityTracker.QualityState state;
        private int volume;
        private bool isTrial;
        private bool isMicLocked;
        private bool areDialogsInitialized;

        /// <summary>
        /// Set by MoodsChanged as the controller's integer score divided by 100, so 73 becomes
        /// 0.73; like the other score setters it raises PropertyChanged only when the value
        /// differs.
        /// </summary>
        public double HungryScore
        {
            get => hungryScore;
            set
            {
                if (hungryScore.Equals(value))
                {
                    return;
                }

                hungryScore = value;
                RaisePropertyChanged(() => HungryScore);
            }
        }

        public double WindyScore
        {
            get => windyScore;
            set
            {
                if (windyScore.Equals(value))
                {
                    return;
                }

                windyScore = value;
                RaisePropertyChanged(() => WindyScore);
            }
        }

        public double SleepyScore
        {
            get => sleepyScore;
            set
            {
                if (sleepyScore.Equals(value)) return;
                sleepyScore = value;
                RaisePropertyChanged(() => SleepyScore);
            }
        }

        public double IrritatedScore
        {
            get => irritatedScore;
            set
            {
                if (irritatedScore.Equals(value)) return;
                irritatedScore = value;
                RaisePropertyChanged(() => IrritatedScore);
            }
        }

        public double BurpyScore
        {
            get => burpyScore;
            set
            {
                if (burpyScore.Equals(value)) return;
                burpyScore = value;
                RaisePropertyChanged(() => BurpyScore);
            }
        }

        /// <summary>
        /// Becomes true only inside StartBabyCryControllerAsync and false on stop or a failed
        /// start; OnRmsUpdated reads it to decide whether to zero the meter.
        /// </summary>
        public bool IsRecording
        {
            get => isRecording;
            set
            {
                if (isRecording.Equals(value)) return;
                isRecording = value;
                RaisePropertyChanged(() => IsRecording);
            }
        }

        /// <summary>
        /// Meter reading from 0 to 100, written only on the UI thread by OnRmsUpdated.
        /// </summary>
        public int Volume
        {
            get => volume;
            set
            {
                if (volume.Equals(value)) return;
                volume = value;
                RaisePropertyChanged(() => Volume);
            }
        }

        public string CoachMessage
        {
            get => coachMessage;
            set {
                if (value == coachMessage) return;
                coachMessage = value;
                RaisePropertyChanged(() => CoachMessage);
            }
        }

        /// <summary>
        /// True only for the two long-while quality states in SetCoachMessage.
        /// </summary>
        public bool IsCoachMessageWarning
        {
            get => isCoachMessageWarning;
            set {
                if (isCoachMessageWarning.Equals(value)) return;
                isCoachMessageWarning = value;
                RaisePropertyChanged(() => IsCoachMessageWarning);
            }
        }

        /// <summary>
        /// Reading this getter has side effects: it copies the purchase service's trial flag into
        /// the cached field and raises a change when the two differ. RefreshTrialFields relies on
        /// this.
        /// </summary>
        public bool IsTrial
        {
            get
            {
                if (isTrial != purchaseService.IsTrial)
                {
                    isTrial = purchaseService.IsTrial;
                    RaisePropertyChanged(() => IsTrial);
                    // The lock depends on trial state, so reading IsMicLocked here makes its
                    // getter re-evaluate and raise its own change notification.
                    var dummy = IsMicLocked;
                }

                return isTrial;
            }
        }

        /// <summary>
        /// Recomputed on each read: locked only while in trial and with trial usage exceeded. A
        /// change is raised only when the result differs from the cached field.
        /// </summary>
        public bool IsMicLocked
        {
            get
            {
                var isMicLocked = purchaseService.IsTrial && trialService.Value.IsTrialUsageExceeded();
                if (this.isMicLocked != isMicLocked)
                {
                    this.isMicLocked = isMicLocked;
                    RaisePropertyChanged(() => IsMicLocked);
                }

                return this.isMicLocked;
            }
        }

        /// <summary>
        /// First of up to two highlighted moods; null when no score is above
        /// MinValueSignificantMood. Cleared by DisableRecording.
        /// </summary>
        public Mood? SignificantDetectedMoodA
        {
            get => significantDetectedMoodA;
            set
            {
                if (EqualityComparer<Mood?>.Default.Equals(value, significantDetectedMoodA))
                {
                    return;
                }

                significantDetectedMoodA = value;
                RaisePropertyChanged(() => SignificantDetectedMoodA);
            }
        }
        public Mood? SignificantDetectedMoodB
        {
            get => significantDetectedMoodB;
            set
            {
                if (EqualityComparer<Mood?>.Default.Equals(value, significantDetectedMoodB))
                {
                    return;
                }

                significantDetectedMoodB = value;
                RaisePropertyChanged(() => SignificantDetectedMoodB);
            }
        }

        /// <summary>
        /// Asks the language service on every read and raises no change notification of its own.
        /// </summary>
        public bool WriteSelectedLanguageRightToLeft => languageSelectionService.Value.WriteSelectedLanguageRightToLeft();

        public bool HasSelectedLanguageWideCoachMessages => languageSelectionService.Value.HasSelectedLanguageWideCoachMessages();

        /// <summary>
        /// Each command property builds a new command object on every get; the bool is the toggle's
        /// checked state passed to ToggleRecordingAsync.
        /// </summary>
        public ICommand ToggleRecordingCommand => new RelayCommand<bool>(ToggleRecordingAsync);
        public MvxCommand<string> OpenDetailCommand => new MvxCommand<string>(OpenDetailViewModel);
        public MvxCommand<Mood> OpenTooltipCommand => new MvxCommand<Mood>(OpenTooltip);

        public MvxCommand ShowMicrophoneErrorCommand => new MvxCommand(ShowMicrophoneError);

        /// <summary>
        /// These forward to the dialog service. The null argument fills the same parameter that
        /// EnsureRequiredDialogsHandled fills with itself to continue its chain.
        /// </summary>
        public MvxAsyncCommand OpenAboutCommand => new MvxAsyncCommand(dialogService.Value.OpenAboutMessage);
        public MvxAsyncCommand OpenDisclaimerCommand => new MvxAsyncCommand(async () => await dialogService.Value.OpenDisclaimerMessage(null));
        public MvxAsyncCommand OpenHowitworksCommand => new MvxAsyncCommand(dialogService.Value.OpenHowitWorksMessage);
        public MvxAsyncCommand OpenHowToUseThisAppCommand => new MvxAsyncCommand(async () => await dialogService.Value.OpenHowToUseThisAppMessage(null));
        public MvxAsyncCommand OpenLanguageCommand => new MvxAsyncCommand(async () => await dialogService.Value.OpenLanguageOptions(null));
        public MvxAsyncCommand OpenAppendixCommand => new MvxAsyncCommand(async () => await dialogService.Value.OpenAppendix(null));
        /// <summary>
        /// StartPurchase is called on a thread-pool thread through Task.Run.
        /// </summary>
        public MvxAsyncCommand OpenPurchaseCommand => new MvxAsyncCommand(() => Task.Run((() => {
            purchaseService.StartPurchase();
        })));

        /// <summary>
        /// The purchase recovery is awaited inside the thread-pool task, so the command completes
        /// only after StartCheckIfPurchased finishes.
        /// </summary>
        public MvxAsyncCommand RecoverPurchaseCommand => new MvxAsyncCommand(() => Task.Run(async () => {
            await purchaseService.StartCheckIfPurchased();
        }));

        /// <summary>
        /// Hops to the thread pool and then posts back to the UI thread, where the event is logged,
        /// the store page opened and both rating flags set to true.
        /// </summary>
        public MvxAsyncCommand OpenRatePageCommand =>
            new MvxAsyncCommand(() => Task.Run((() =>
            {
                UiDispatcher.BeginInvokeOnUiThread(() => {
                    analyticsService.Value.LogRatingEvent(FirebaseParams.RatingOnUserRequest);
                    rateService.Value.OpenRatePage();
                    userSettings.HasAppRatePageEverBeenOpened = true;
                    userSettings.HasAppRateQuestionEverBeenAsked = true;
                });
            })));

        /// <summary>
        /// Logging and opening the feedback mail run on a thread-pool thread, not the UI thread.
        /// </summary>
        public MvxAsyncCommand OpenFeedbackMailCommand => new MvxAsyncCommand(() => Task.Run((() =>
        {
            analyticsService.Value.LogRatingEvent(FirebaseParams.FeedbackOnUserRequest);
            mailService.Value.OpenFeedbackMail();
        })));
        
        public MvxAsyncCommand OpenShareOptionsCommand => new MvxAsyncCommand(async () => await dialogService.Value.OpenShareOptions());

        /// <summary>
        /// Single entry point for the menu; the selected MenuOptions value is routed by
        /// OpenMenuOption.
        /// </summary>
        public MvxAsyncCommand<MenuOptions> OpenOptionCommand => new MvxAsyncCommand<MenuOptions>(OpenMenuOption);
        /// <summary>
        /// Created on each ViewAppearing and disposed on ViewDisappearing, which ends the two
        /// subscriptions.
        /// </summary>
        private MvxSubscriptionToken _isTrialChangedMessageToken;
        private MvxSubscriptionToken _hasMicTrialLockChangedMessage;
        /// <summary>
        /// Resolved eagerly when the view model is built; InitDialogs and OpenDetailViewModel ask
        /// it whether the tour is completed.
        /// </summary>
        public readonly ITourService TourService = Mvx.IoCProvider.Resolve<ITourService>();
        /// <summary>
        /// The Lazy services are resolved through the IoC container on first use, so constructing
        /// the view model does not need them all to be available yet.
        /// </summary>
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());
        private readonly Lazy<IRateService> rateService = new Lazy<IRateService>(() => Mvx.IoCProvider.Resolve<IRateService>());
        private readonly Lazy<IMailService> mailService = new Lazy<IMailService>(() => Mvx.IoCProvider.Resolve<IMailService>());
        private readonly Lazy<IToastDisplayer> toastDisplayer = new Lazy<IToastDisplayer>(() => Mvx.IoCProvider.Resolve<IToastDisplayer>());
        private readonly Lazy<IDialogService> dialogService = new Lazy<IDialogService>(() => Mvx.IoCProvider.Resolve<IDialogService>());
        private readonly Lazy<ITrialService> trialService = new Lazy<ITrialService>(() => Mvx.IoCProvider.Resolve<ITrialService>());
        private readonly Lazy<IUserRequestService> userRequestService = new Lazy<IUserRequestService>(() => Mvx.IoCProvider.Resolve<IUserRequestService>());
        private readonly Lazy<ILanguageSelectionService> languageSelectionService = new Lazy<ILanguageSelectionService>(() => Mvx.IoCProvider.Resolve<ILanguageSelectionService>());
        private readonly Lazy<IKeepAliveService> keepAliveService = new Lazy<IKeepAliveService>(() => Mvx.IoCProvider.Resolve<IKeepAliveService>());
        private readonly Lazy<IMvxNavigationService> navigationService = new Lazy<IMvxNavigationService>(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>());
        private readonly Lazy<IUiTourService> uiTourService = new Lazy<IUiTourService>(() => Mvx.IoCProvider.Resolve<IUiTourService>());
        private readonly Lazy<IMvxMessenger> messenger = new Lazy<IMvxMessenger>(() => Mvx.IoCProvider.Resolve<IMvxMessenger>());
        /// <summary>
        /// Counters, flags and times for this view model are read and written through this
        /// instance.
        /// </summary>
        private readonly UserSettings userSettings = new UserSettings();
        /// <summary>
        /// Resolved eagerly because the IsTrial and IsMicLocked getters read it on every access.
        /// </summary>
        private readonly IPurchaseService purchaseService = Mvx.IoCProvider.Resolve<IPurchaseService>();
        private readonly Lazy<ICouponService> couponService = new Lazy<ICouponService>(() => Mvx.IoCProvider.Resolve<ICouponService>());
        private Mood? significantDetectedMoodA;
        private Mood? significantDetectedMoodB;
        #endregion

        /// <summary>
        /// Keeps the most recent rmsHistoryLength (3) RMS samples for the meter; it is cleared
        /// whenever a sample arrives while not recording.
        /// </summary>
        private FixedSizedQueue<double> rmsHistoryQueue = new FixedSizedQueue<double>(rmsHistoryLength);
        private const int rmsHistoryLength = 3;

        /// <summary>
        /// Peripherals are awaited before the mood data is loaded and the base initialization runs;
        /// two debug events mark the start and the end.
        /// </summary>
        public override async Task Initialize()
        {
            analyticsService.Value.LogEvent(FirebaseEvents.DebugInfo, new Dictionary<string, string> {{"action", "MoodOverviewViewModel.Initialize()"}});
            await App.EnsurePeripheralsAreInitializedAsync();
            InitializeMoods();
            await base.Initialize();
            analyticsService.Value.LogEvent(FirebaseEvents.DebugInfo, new Dictionary<string, string> {{"action", "MoodOverviewViewModel.Initialize() END" }});
        }

        /// <summary>
        /// Reads the five mood entries from the repository indexer into the bound properties.
        /// </summary>
        public void InitializeMoods()
        {
            HungryData = MoodDataRepository.Instance[Mood.Hungry];
            WindyData = MoodDataRepository.Instance[Mood.Windy];
            SleepyData = MoodDataRepository.Instance[Mood.Sleepy];
            IrritatedData = MoodDataRepository.Instance[Mood.Irritated];
            BurpyData = MoodDataRepository.Instance[Mood.Burpy];
        }

        /// <summary>
        /// Increments exactly one of the two start counters, chosen by trial state at this moment,
        /// then stores the running app version as PreviousAppVersion.
        /// </summary>
        private void SetStartupParameters()
        {
            if (purchaseService.IsTrial)
            {
                userSettings.AppAsTrialStartCounter++;
            }
            else
            {
                userSettings.AppAsPurchasedStartCounter++;
            }
            var manifestService =  Mvx.IoCProvider.Resolve<IManifestService>();
            userSettings.PreviousAppVersion = manifestService.GetAppVersion();
        }

        public override void Start()
        {
            analyticsService.Value.LogEvent(FirebaseEvents.DebugInfo, new Dictionary<string, string> { { "action", "MoodOverviewViewModel.Start()" } });
            base.Start();
            SetStartupParameters();
            // The task is kept only in a local and is not awaited, so Start returns without
            // waiting for the purchase check.
            var forgetWaitTask = purchaseService.StartSilentCheckIfPurchasedOrNot();
            analyticsService.Value.LogEvent(FirebaseEvents.DebugInfo, new Dictionary<string, string> { { "action", "MoodOverviewViewModel.Start() END" } });

        }

        /// <summary>
        /// Both messages trigger RefreshTrialFields. The direct call syncs the trial bindings at
        /// once, before any message arrives.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            _isTrialChangedMessageToken = messenger.Value.Subscribe<IsTrialChangedMessage>((message) => RefreshTrialFields());
            _hasMicTrialLockChangedMessage = messenger.Value.Subscribe<HasMicTrialLockChangedMessage>((message) => RefreshTrialFields());
            RefreshTrialFields();
        }

        /// <summary>
        /// InitDialogs runs its chain only on the first appearance of this instance; the coupon
        /// check runs on every appearance.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            InitDialogs();
            couponService.Value.CheckRegisteredStartUrlForCoupon();
        }

        /// <summary>
        /// The null-conditional calls cover a disappearance with no matching appearance.
        /// </summary>
        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            _isTrialChangedMessageToken?.Dispose();
            _hasMicTrialLockChangedMessage?.Dispose();
        }

        /// <summary>
        /// The flag is set before anything else, so later appearances skip this. Required dialogs
        /// come first. Trial users stop there. Purchased users get at most one startup request, and
        /// the rating request takes precedence over the share request.
        /// </summary>
        private void InitDialogs()
        {
            if (areDialogsInitialized)
            {
                return;
            }

            areDialogsInitialized = true;

            EnsureRequiredDialogsHandled();

            if (IsTrial)
            {
                return;
            }

            if (userRequestService.Value.ShouldAppAskRatingRequestAtStartup())
            {
                userRequestService.Value.StartRatingRequest();
                return;
            }

            if (userRequestService.Value.ShouldAppAskShareRequestAtStartup())
            {
                userRequestService.Value.StartShareRequest();
            }
        }

        /// <summary>
        /// Runs as a chain: each step opens one dialog and returns. Language, disclaimer and
        /// first-boot how-to-use receive this method as their argument, so it runs again with that
        /// dialog and re-checks from the top. The chain only moves on when the earlier condition no
        /// longer holds. For example, with no language chosen, the first call opens language
        /// options and the rerun reaches the disclaimer. The tour and the final notes get no
        /// callback, so the chain ends at either. The how-to-use step is trial-only, and the final
        /// notes are for purchased users only.
        /// </summary>
        public void EnsureRequiredDialogsHandled()
        {
            if (languageSelectionService.Value.IsShowingLanguageSelectionRequired())
            {
                dialogService.Value.OpenLanguageOptions(EnsureRequiredDialogsHandled);
                return;
            }

            if (!IsDisclaimerConfirmed())
            {
                dialogService.Value.OpenDisclaimerMessage(EnsureRequiredDialogsHandled);
                return;
            }

            if (IsTrial && !userSettings.IsHowToUseTheAppShown)
            {
                dialogService.Value.OpenHowToUseThisAppMessageAtFirstBoot(EnsureRequiredDialogsHandled);
                return;
            }

            if (!TourService.IsTourCompleted())
            {
                uiTourService.Value.StartTour();
                return;
            }

            if (!IsTrial && !userSettings.IsFinalNotesShown)
            {
                dialogService.Value.OpenFinalNotesMessage();
                return;
            }
        }

        public bool IsDisclaimerConfirmed()
        {
            return userSettings.IsDisclaimerConfirmed;
        }

        private void OnCloseRateRequestDialog(DialogViewModelBase dialogViewModel)
        {
            if (dialogViewModel != null && dialogViewModel.IsChecked)
            { 
                userSettings.DoNotAskForRatingAgain = true;
            }
        }

        /// <summary>
        /// Logs the selection by name, then awaits the matching command's ExecuteAsync; any value
        /// without a case, Unknown included, opens the not-implemented dialog.
        /// </summary>
        private async Task OpenMenuOption(MenuOptions selectedOption)
        {
            analyticsService.Value.LogButtonEvent("MenuOptions", "Show " + selectedOption);

            switch (selectedOption)
            {
                case MenuOptions.About:
                    await OpenAboutCommand.ExecuteAsync();
                    break;
                case MenuOptions.HowItWorks:
                    await OpenHowitworksCommand.ExecuteAsync();
                    break;
                case MenuOptions.Disclaimer:
                    await OpenDisclaimerCommand.ExecuteAsync();
                    break;
                case MenuOptions.Purchase:
                    await OpenPurchaseCommand.ExecuteAsync();
                    break;
                case MenuOptions.Rate:
                    await OpenRatePageCommand.ExecuteAsync();
                    break;
                case MenuOptions.Feedback:
                    await OpenFeedbackMailCommand.ExecuteAsync();
                    break;
                case MenuOptions.RecoverPurchase:
                    await RecoverPurchaseCommand.ExecuteAsync();
                    break;
                case MenuOptions.Share:
                    await OpenShareOptionsCommand.ExecuteAsync();
                    break;
                case MenuOptions.HowToUse:
                    await OpenHowToUseThisAppCommand.ExecuteAsync();
                    break;
                case MenuOptions.Language:
                    await OpenLanguageCommand.ExecuteAsync();
                    break;
                case MenuOptions.Appendix:
                    await OpenAppendixCommand.ExecuteAsync();
                    break;
                default:
                    await dialogService.Value.OpenNotImplemented();
                    break;
            }
        }

        private void OpenTooltip(Mood mood)
        {
            dialogService.Value.OpenMoodTooltip(mood);
        }

        /// <summary>
        /// The input is a mood name. In trial with the tour finished, any parsable mood other than
        /// MoodDetailsViewModel.TrialMood opens the trial dialog instead. While the tour is
        /// unfinished, and for input that does not parse as a Mood, navigation still happens with
        /// the raw string.
        /// </summary>
        private void OpenDetailViewModel(string input)
        {
            analyticsService.Value.LogButtonEvent("ShowDetails", "Open " + input);
            if (IsTrial && TourService.IsTourCompleted() && Enum.TryParse(input, out Mood mood) &&
                mood != MoodDetailsViewModel.TrialMood)
            {
                trialService.Value.OpenTrialDialog();
                return;
            }

            navigationService.Value.Navigate<MoodDetailsViewModel, string>(input);
        }

        /// <summary>
        /// async void, so exceptions are not returned to the command. It waits 100 ms before
        /// acting, and the analytics event is logged only after EnableRecording or DisableRecording
        /// returns.
        /// </summary>
        private async void ToggleRecordingAsync(bool isChecked)
        {
            await Task.Delay(100);
            if (isChecked)
            {
                await EnableRecording();
                analyticsService.Value.LogButtonEvent("Record", "EnableRecording");
            }
            else
            {
                DisableRecording();
                analyticsService.Value.LogButtonEvent("Record", "DisableRecording");
            }
        }

        /// <summary>
        /// Builds the permission error text; on iOS a blank line and the settings instructions are
        /// appended before the dialog is shown.
        /// </summary>
        private void ShowMicrophoneError()
        {
            var errorMessageDialog = StringResources.Values["NoneMicrophonePermissionError"];
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                errorMessageDialog += Environment.NewLine
                                      + Environment.NewLine + StringResources.Values["NoneMicrophonePermissionInstructionIos"];
            }

            toastDisplayer.Value.ShowDialog(errorMessageDialog, true);
        }

        /// <summary>
        /// Checks run in order: controller initialized, trial usage not exceeded, first-try message
        /// already shown. The extra RaisePropertyChanged matters because the setter stays silent
        /// when IsRecording is already false; without it a bound toggle the user just switched on
        /// would not be told to revert.
        /// </summary>
        public async Task EnableRecording()
        {
            await EnsureInnitializedAsync();
            
            if (!babyCryController.IsInitialized)
            {
                toastDisplayer.Value.ShowToast("", StringResources.Values["ErrorPocketsphinxLoading"]);
                IsRecording = false;
                RaisePropertyChanged(() => IsRecording);
                return;
            }
                      
            // The first startup time must exist before IsTrialUsageExceeded is evaluated.
            trialService.Value.EnsureFirstStartupTimeIsSet();
            if (IsTrial && trialService.Value.IsTrialUsageExceeded())
            {
                toastDisplayer.Value.ShowToast("", StringResources.Values["IsTrialExceeded.Toast.Text"]);
                trialService.Value.OpenTrialDialog();
                IsRecording = false;
                RaisePropertyChanged(() => IsRecording);
                return;
            }

            if (!userSettings.IsFirstTryMessageShown)
            {
                // The flag is written before the dialog is awaited, so the message appears at most
                // once. Recording starts from the dialog's callback instead of directly here.
                userSettings.IsFirstTryMessageShown = true;
                await dialogService.Value.OpenFirstTryMessage(vm => { StartBabyCryControllerAsync();});
                return;
            }

            StartBabyCryControllerAsync();
        }

        /// <summary>
        /// async void. The screen is kept awake and the microphone time is recorded before Start.
        /// The start time is stored only when the controller really records, so failed starts add
        /// no trial usage.
        /// </summary>
        private async void StartBabyCryControllerAsync()
        {
            keepAliveService.Value.EnableKeepAliveScreen();
            userSettings.LastMicrophoneUsageUtcTime = DateTime.UtcNow;
            await babyCryController.Start();
            // Set to true before the check, so that on failure DisableRecording's reset to false
            // raises a change notification for the bound toggle.
            IsRecording = true;
            if (!babyCryController.IsRecording)
            {
                DisableRecording();
                return;
            }

            recordingStartTime = DateTime.Now;
            SetCoachMessage();
        }

        /// <summary>
        /// Strings are loaded first because SetCoachMessage reads them. The controller is resolved
        /// and its three events subscribed only once, while InitializeAsync is awaited on every
        /// call.
        /// </summary>
        public async Task EnsureInnitializedAsync()
        {
            await StringResources.EnsureResourcesAreLoadedAsync();

            if (babyCryController == null)
            {
                babyCryController = Mvx.IoCProvider.Resolve<IBabyCryController>();
                
                babyCryController.MoodsChanged += MoodsChanged;
                babyCryController.RecognitionStateChanged += OnRecognitionStateChanged;
                babyCryController.RmsUpdated += OnRmsUpdated;
            }

            SetCoachMessage();

            await babyCryController.InitializeAsync();
        }

        /// <summary>
        /// Does nothing when the controller was never resolved or never initialized. Otherwise it
        /// undoes StartBabyCryControllerAsync: keep-alive off, controller stopped, highlights
        /// cleared and meter zeroed.
        /// </summary>
        public void DisableRecording()
        {
            if (babyCryController == null || !babyCryController.IsInitialized)
            {
                return;
            }
            keepAliveService.Value.DisableKeepAliveScreen();
            babyCryController.Stop();
            IsRecording = false;
            userSettings.LastMicrophoneUsageUtcTime = DateTime.UtcNow;
            SignificantDetectedMoodA = null;
            SignificantDetectedMoodB = null;
            // IsRecording is already false here, so this takes the reset branch: the RMS history
            // is cleared and Volume is posted as 0.
            OnRmsUpdated(this, 0);

            StoreRecordingTimeSpanForTrial();

            SetCoachMessage();
        }

        /// <summary>
        /// Counts only trial sessions with a start time in the past. Seconds are truncated, so 95.8
        /// s adds 95. Resetting to MinValue makes a second call add nothing.
        /// </summary>
        private void StoreRecordingTimeSpanForTrial()
        {
            if (IsTrial && DateTime.Now > recordingStartTime && recordingStartTime != DateTime.MinValue)
            { 
                TimeSpan spanOfRecordingTime = DateTime.Now - recordingStartTime;
                recordingStartTime = DateTime.MinValue;
                trialService.Value.AddTrialToolUsageSeconds((int)spanOfRecordingTime.TotalSeconds);
            }
        }


        /// <summary>
        /// The two locals are never used; the property reads run their getters on the UI thread,
        /// which re-sync the cached fields and raise the needed change notifications.
        /// </summary>
        private void RefreshTrialFields()
        {
            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                var isTrial = IsTrial;
                var isMicLocked = IsMicLocked;
            });
        }

        /// <summary>
        /// Maps the current quality state to its localized message in upper case (current culture).
        /// A state with no case leaves the message and warning flag unchanged.
        /// </summary>
        private void SetCoachMessage()
        {
            switch (state)
            {
                case QualityTracker.QualityState.WaitingForFirstRun:
                    IsCoachMessageWarning = false;
                    CoachMessage = StringResources.Values["QualityState.WaitingForFirstRun.CoachMessage"].ToUpper();
                    break;
                case QualityTracker.QualityState.NothingRecognizedYetJustStarted:
                    CoachMessage =
                        StringResources.Values["QualityState.NothingRecognizedYetJustStarted.CoachMessage"].ToUpper();
                    IsCoachMessageWarning = false;
                    break;
                 case QualityTracker.QualityState.NothingRecognizedYet:
                    CoachMessage = StringResources.Values["QualityState.NothingRecognizedYet.CoachMessage"].ToUpper();
                    IsCoachMessageWarning = false;
                    break;
                case QualityTracker.QualityState.NothingRecognizedYetForLongWhile:
                    CoachMessage = StringResources.Values["QualityState.NothingRecognizedYetForLongWhile.CoachMessage"].ToUpper();
                    IsCoachMessageWarning = true;
                    break;
                case QualityTracker.QualityState.Recognized:
                    CoachMessage = StringResources.Values["QualityState.Recognized.CoachMessage"].ToUpper();
                    IsCoachMessageWarning = false;
                    break;
                case QualityTracker.QualityState.RecognizedLongWhileAgo:
                    CoachMessage = StringResources.Values["QualityState.RecognizedLongWhileAgo.CoachMessage"].ToUpper();
                    IsCoachMessageWarning = true;
                    break;
                case QualityTracker.QualityState.Stopped:
                    CoachMessage = StringResources.Values["QualityState.Stopped.CoachMessage"].ToUpper();
                    IsCoachMessageWarning = false;
                    break;
            }
        }

        /// <summary>
        /// Posts all work to the UI thread. The indexer needs all five moods present, and the
        /// highlight logic needs at least two entries. OrderByDescending is stable, so tied scores
        /// keep the dictionary's enumeration order.
        /// </summary>
        private void MoodsChanged(object sender, Dictionary<Mood, int> moodScores)
        {
            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                BurpyScore = moodScores[Mood.Burpy] / 100.0;
                HungryScore = moodScores[Mood.Hungry] / 100.0;
                IrritatedScore = moodScores[Mood.Irritated] / 100.0;
                SleepyScore = moodScores[Mood.Sleepy] / 100.0;
                WindyScore = moodScores[Mood.Windy] / 100.0;

                KeyValuePair<Mood, int>[] highestTwoMoods = moodScores
                    .OrderByDescending(x => x.Value)
                    .Take(2)
                    .ToArray();

                // With Hungry 70 and Sleepy 45 as the top two, A is Hungry and B is Sleepy. If
                // Sleepy were 40, B would be null.
                Mood? newSignificantDetectedMoodA =
                    highestTwoMoods[0].Value <= MinValueSignificantMood ? null : highestTwoMoods[0].Key;
                Mood? newSignificantDetectedMoodB =
                    highestTwoMoods[1].Value <= MinValueSignificantMood ? null : highestTwoMoods[1].Key;
                Mood?[] newSignificantMoods = {newSignificantDetectedMoodA, newSignificantDetectedMoodB};
                Mood?[] currentSignificantMoods =
                {
                    SignificantDetectedMoodA, SignificantDetectedMoodB
                };

                // Compares the two pairs as sets, so (Hungry, Sleepy) followed by (Sleepy, Hungry)
                // changes nothing and the UI does not flicker between orders.
                if (currentSignificantMoods.Contains(newSignificantDetectedMoodA) &&
                    currentSignificantMoods.Contains(newSignificantDetectedMoodB) &&
                    newSignificantMoods.Contains(SignificantDetectedMoodA) && newSignificantMoods.Contains(SignificantDetectedMoodB))
                {
                    // if both pairs are same --> return
                    return;
                }

                // A null A means the top score is at most 40; the second is never higher, so B is
                // null too and both slots are cleared.
                if (newSignificantDetectedMoodA == null)
                {
                    SignificantDetectedMoodB = SignificantDetectedMoodA = newSignificantDetectedMoodB;
                    return;
                }

                // Exactly one mood is above the threshold, so both slots hold it, for example
                // (Hungry, Hungry).
                if (newSignificantDetectedMoodB == null)
                {
                    SignificantDetectedMoodB = SignificantDetectedMoodA = newSignificantDetectedMoodA;
                    return;
                }

                SignificantDetectedMoodA = newSignificantDetectedMoodA;
                SignificantDetectedMoodB = newSignificantDetectedMoodB;
            });
        }

        /// <summary>
        /// The state and its coach message are updated together on the UI thread, where
        /// SetCoachMessage also writes the bound properties.
        /// </summary>
        private void OnRecognitionStateChanged(object sender, QualityTracker.QualityState newState)
        {
            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                state = newState;
                SetCoachMessage();
            });
        }

        /// <summary>
        /// Called from the controller's RmsUpdated event and from DisableRecording with 0. While
        /// not recording, the history is cleared and the meter is zeroed.
        /// </summary>
        private void OnRmsUpdated(object sender, double incommingRms)
        {
            if (!IsRecording)
            {
                rmsHistoryQueue.Reset();
                UiDispatcher.BeginInvokeOnUiThread(() => {
                    Volume = 0;
                });

                return;
            }

            rmsHistoryQueue.Enqueue(incommingRms);
            var rmsHistoryItems = rmsHistoryQueue.GetItems();
            // Guards Max, which throws on an empty sequence.
            if (rmsHistoryItems.Length == 0)
            {
                return;
            }

            // The meter uses the peak of the last rmsHistoryLength samples rather than the
            // newest one, so a single quiet frame does not drop the bar.
            var max = rmsHistoryItems.Max();
            var valueInDecibel = SampleService.ConvertRmsToDecibel(max);
            // Converts the loudest recent RMS value into a 0 to 100 meter reading. Taking away
            // LowestPossibleDecibel (-96) lifts the library's decibel value into a positive range. The result is then shifted
            // by lowestValidDb (54), clamped to 0..30, divided by scaleToTenFactor (3) to get
            // 0..10, and squared to get 0..100. For example, -20 dB becomes 76, then 22, then
            // 7.33, then 53.8, so Volume is 53. Squaring makes the meter grow faster near the loud
            // end.
            var highestDbInScale = valueInDecibel - SampleService.LowestPossibleDecibel;
            highestDbInScale -= lowestValidDb;
            highestDbInScale = Math.Max(highestDbInScale, 0);
            highestDbInScale = Math.Min(highestDbInScale, highestValidDb - lowestValidDb);
            highestDbInScale /= scaleToTenFactor;
            highestDbInScale *= highestDbInScale;

            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                // The cast truncates, so 53.8 shows as 53. IsRecording is checked again because
                // recording may stop between posting and running, which keeps a stopped meter at
                // 0.
                Volume = IsRecording ? (int) highestDbInScale : 0;
            });
        }
    }
}
