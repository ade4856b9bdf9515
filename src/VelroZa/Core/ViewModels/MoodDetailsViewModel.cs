/*
 * Backs a detail screen for one Mood. A mood name string arrives through Prepare or a restored
 * bundle and is parsed into the Mood enum. Bindable properties are then filled from
 * MoodDataRepository and from string resources. In trial mode the parsed mood is always replaced
 * by TrialMood. FastPartialLoad fills name, icon and colour synchronously during Prepare.
 * LoadAsync then waits for the string resources, fills the text sections and sets IsLoaded last.
 * Services are resolved from the MvvmCross container on first use, except TourService, which is
 * resolved when the view model is constructed.
 */
using System;
using System.Threading.Tasks;
using VelroZa.Core.Common;
using VelroZa.Core.Data;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.Services;
using VelroZa.Services;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross;

namespace VelroZa.Core.ViewModels
{
    /// <summary>
    /// The string parameter is handed to Enum.TryParse, so an enum name such as "Windy" selects
    /// that mood.
    /// </summary>
    public class MoodDetailsViewModel : MvxViewModel<string>
    {
        /// <summary>
        /// The Lazy wrappers defer resolution until the first .Value access, so a service only has
        /// to be registered by the time it is actually used.
        /// </summary>
        private readonly Lazy<IToastDisplayer> toastDisplayer = new Lazy<IToastDisplayer>(() => Mvx.IoCProvider.Resolve<IToastDisplayer>());
        private readonly Lazy<IPurchaseService> purchaseService = new Lazy<IPurchaseService>(() => Mvx.IoCProvider.Resolve<IPurchaseService>());

        private readonly Lazy<ITrialService> trialService = new Lazy<ITrialService>(() => Mvx.IoCProvider.Resolve<ITrialService>());
        private readonly Lazy<IUserRequestService> userRequestService = new Lazy<IUserRequestService>(() => Mvx.IoCProvider.Resolve<IUserRequestService>());
        private readonly Lazy<ILanguageSelectionService> languageSelectionService = new Lazy<ILanguageSelectionService>(() => Mvx.IoCProvider.Resolve<ILanguageSelectionService>());
        private readonly Lazy<IMvxNavigationService> navigationService = new Lazy<IMvxNavigationService>(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>());
        private readonly Lazy<ICouponService> couponService = new Lazy<ICouponService>(() => Mvx.IoCProvider.Resolve<ICouponService>());
        /// <summary>
        /// Unlike the lazy services, this is resolved in the field initializer, so ITourService
        /// must already be registered when the view model is created.
        /// </summary>
        public readonly ITourService TourService = Mvx.IoCProvider.Resolve<ITourService>();
        private MoodData data;
        private bool isLoaded;
        private string iconSource;
        private string iconSvgSource;
        private string moodName;
        private Mood mood;
        private string moodColorKey;
        private int moodColor;
        private string whatToDo;
        private string howToHearIt;
        private string moodNavigationParam;
        /// <summary>
        /// While the purchase is a trial, both load paths show this mood whatever the navigation
        /// parameter asked for.
        /// </summary>
        public static readonly Mood TrialMood = Mood.Windy;
        private string howToPreventIt;

        public bool IsLoaded
        {
            get { return isLoaded; }
            set
            {
                // Every setter in this class follows the same pattern: an unchanged value returns
                // early without raising PropertyChanged, so repeated loads cause no extra binding
                // updates.
                if (isLoaded == value) return;
                isLoaded = value;
                RaisePropertyChanged(() => IsLoaded);
            }
        }

        public string IconSource
        {
            get { return iconSource; }
            set
            {
                if (iconSource == value) return;
                iconSource = value;
                RaisePropertyChanged(() => IconSource);
            }
        }

        public string IconSvgSource
        {
            get { return iconSvgSource; }
            set
            {
                if (iconSvgSource == value) return;
                iconSvgSource = value;
                RaisePropertyChanged(() => IconSvgSource);
            }
        }

        public string MoodName
        {
            get { return moodName; }
            set
            {
                if (moodName == value) return;
                moodName = value;
                RaisePropertyChanged(() => MoodName);
            }
        }

        public Mood Mood
        {
            get { return mood; }
            set
            {
                if (mood == value) return;
                mood = value;
                RaisePropertyChanged(() => Mood);
            }
        }

        public string MoodColorKey
        {
            get { return moodColorKey; }
            set
            {
                if (moodColorKey == value) return;
                moodColorKey = value;
                RaisePropertyChanged(() => MoodColorKey);
            }
        }

        public int MoodColor
        {
            get { return moodColor; }
            set
            {
                if (moodColor == value) return;
                moodColor = value;
                RaisePropertyChanged(() => MoodColor);
            }
        }

        public string WhatToDo
        {
            get { return whatToDo; }
            set
            {
                if (whatToDo == value) return;
                whatToDo = value;
                RaisePropertyChanged(() => WhatToDo);
            }
        }

        public string HowToHearIt
        {
            get { return howToHearIt; }
            set
            {
                if (howToHearIt == value) return;
                howToHearIt = value;
                RaisePropertyChanged(() => HowToHearIt);
            }
        }

        public string MoodNavigationParam
        {
            get { return moodNavigationParam; }
            // Only Prepare and InitFromBundle assign this, and both load paths read it.
            private set
            {
                if (moodNavigationParam == value) return;
                moodNavigationParam = value;
                RaisePropertyChanged(() => MoodNavigationParam);
            }
        }

        public string HowToPreventIt
        {
            get { return howToPreventIt; }
            set
            {
                if (howToPreventIt == value) return;
                howToPreventIt = value;
                RaisePropertyChanged(() => HowToPreventIt);
            }
        }

        /// <summary>
        /// This is evaluated on each get and never raised, so bindings only see the value current
        /// at the time they read it.
        /// </summary>
        public bool WriteSelectedLanguageRightToLeft => languageSelectionService.Value.WriteSelectedLanguageRightToLeft();

        /// <summary>
        /// A new command instance is built every time this getter is read.
        /// </summary>
        public MvxAsyncCommand CheckRequestsCommand => new MvxAsyncCommand(CheckRequests);

        public MvxCommand CloseCommand => new MvxCommand(Close);

        public override void Prepare(string parameter)
        {
            // The parameter must be stored before FastPartialLoad runs, because that method reads
            // MoodNavigationParam rather than its argument.
            MoodNavigationParam = parameter;
            FastPartialLoad();
        }
        private const string MoodNavigationKey = "NavigationMood";

        /// <summary>
        /// Restores the parameter when the view model is rebuilt from saved state. If the key is
        /// absent, the previous value (null on a fresh instance) stays, and LoadAsync will then
        /// report an error and close.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            if (!parameters.Data.ContainsKey(MoodNavigationKey))
            {
                return;
            }
            MoodNavigationParam = parameters.Data[MoodNavigationKey];
        }

        public async Task LoadAsync()
        {
            await StringResources.EnsureResourcesAreLoadedAsync();
            Mood currentMood;
            // For example, "Windy" parses and continues. Null, "" or an unknown name shows the
            // DetailPageLoadError toast and closes the view, and IsLoaded is never set.
            if (String.IsNullOrEmpty(MoodNavigationParam) || !Enum.TryParse(MoodNavigationParam, out currentMood))
            {
                toastDisplayer.Value.ShowToast("", StringResources.Values["DetailPageLoadError"]);
                this.Close();
                return;
            }
            // The trial override comes after validation, so an unparsable parameter still errors
            // out in trial mode.
            if (purchaseService.Value.IsTrial)
            {
                currentMood = TrialMood;
            }
            await this.Load(currentMood);
        }

        public void ValidateTrial()
        {
            // The trial dialog waits until the tour is finished. After that it opens at most once,
            // guarded by a flag on the app-instance settings that is set before the dialog opens.
            if (!TourService.IsTourCompleted())
                return;

            if (!purchaseService.Value.IsTrial || CurrentAppInstanceSettings.Instance.HasShownTrialMessageOnDetailView)
                return;

            CurrentAppInstanceSettings.Instance.HasShownTrialMessageOnDetailView = true;
            trialService.Value.OpenTrialDialog();
        }

        public void FastPartialLoad()
        {
            // Parses into a local, so the Mood setter below sees the change and raises it.
            if (!String.IsNullOrEmpty(MoodNavigationParam) && Enum.TryParse(MoodNavigationParam, out Mood mood))
            {
                // Unlike LoadAsync, a bad parameter here is silently ignored, and the text
                // sections are left for Load to fill.
                if (purchaseService.Value.IsTrial)
                {
                    mood = TrialMood;
                }
                this.Mood = mood;
                this.data = MoodDataRepository.Instance[mood];
                this.MoodName = this.data.Name;
                this.IconSource = this.data.IconFilename;
                this.IconSvgSource = data.IconSvgFilename;
                this.MoodColorKey = this.data.MoodBrush;
                this.MoodColor = this.data.MoodBrushInt;
            }
        }

        public async Task Load(Mood mood)
        {
            // Mood is set before the await, so bindings on it update before the resources are
            // ready. The repository fields repeat FastPartialLoad, and the setters skip the raises
            // when the values match.
            this.Mood = mood;
            await StringResources.EnsureResourcesAreLoadedAsync();
            this.data = MoodDataRepository.Instance[mood];
            this.MoodName = this.data.Name;
            this.IconSource = this.data.IconFilename;
            this.IconSvgSource = data.IconSvgFilename;
            this.MoodColorKey = this.data.MoodBrush;
            this.MoodColor = this.data.MoodBrushInt;
            this.WhatToDo = this.GetResource(mood, "Solution");
            this.HowToHearIt = this.GetResource(mood, "Recognition");
            this.HowToPreventIt = this.GetResource(mood, "Prevention");
            // IsLoaded is set last, so a view reacting to it already finds every text property
            // filled.
            this.IsLoaded = true;
        }

        public override void ViewAppeared()
        {
            // The coupon check runs before the base ViewAppeared handling.
            couponService.Value.CheckRegisteredStartUrlForCoupon();
            base.ViewAppeared();
        }


        public void Close()
        {
            navigationService.Value.Close(this);
        }

        private String GetResource(Mood mood, String resource)
        {
            // For example, Mood.Windy with "Prevention" gives the key "Mood.Windy.Prevention".
            String key = String.Format("Mood.{0}.{1}", mood, resource);
            return StringResources.Values[key];
        }
        private Task CheckRequests()
        {
            // Trial users never get rating or share prompts.
            if (purchaseService.Value.IsTrial)
                return Task.CompletedTask;

            // The checks run on the thread pool, and each Start call is posted back to the UI
            // thread. The returned task therefore completes once the checks finish, not when a
            // prompt closes.
            return Task.Run(() =>
            {
                // A rating request takes priority. When it starts, the share check is skipped, so
                // at most one prompt is started per call.
                if (userRequestService.Value.ShouldAppAskRatingRequest())
                {
                    UiDispatcher.BeginInvokeOnUiThread(() => userRequestService.Value.StartRatingRequest());
                    return;
                }

                if (userRequestService.Value.ShouldAppAskShareRequest())
                {
                    UiDispatcher.BeginInvokeOnUiThread(() => userRequestService.Value.StartShareRequest());
                    return;
                }
            });
        }
    }
}
