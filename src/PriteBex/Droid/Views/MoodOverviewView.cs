/*
 * Hosts the mood overview screen: five mood score bars, a coach message card and a microphone
 * toggle, all bound to MoodOverviewViewModel through MvvmCross. OnCreate finds the views and
 * subscribes to trial-change messages. OnResume initializes the view model, restyles the toolbar
 * and coach card, and attaches a PropertyChanged handler that OnPause detaches; it then plays a
 * bar animation and moves the guided tour forward. Turning the microphone on goes through a
 * record-audio permission check before the view model's recording command runs, and later
 * IsRecording changes are copied back onto the button and its two side lines. Menu items use
 * MenuOptions values as ids, which OnOptionsItemSelected maps to view model commands; public click
 * handlers drive the bars, volume and coach message with fixed, scripted or random values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using PriteBex.Droid.Controls;
using PriteBex.Droid.Helpers;
using VelroZa.Core.Common;
using VelroZa.Core.Data;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.Services;
using VelroZa.Core.ViewModels;
using VelroZa.Services;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Views;
using AppShowcase;
using AppShowcase.Renderers;
using AppShowcase.Showcases;
using PriteBex.Droid.Services;

namespace PriteBex.Droid.Views
{
    /// <summary>
    /// Portrait only and not exported, so other apps cannot start it. The dark theme is applied at
    /// runtime in OnCreate, not here.
    /// </summary>
    [Activity(
        Label = "PriteBex",
        MainLauncher = false,
        Exported = false,
        Theme = "@style/AppThemeOverview",
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    public class MoodOverviewView : MvxActivity<MoodOverviewViewModel>
    {
        /// <summary>
        /// Set to true at the start of OnResume and to false in OnPause. OnResume checks it again
        /// after its await to decide whether to attach the PropertyChanged handler.
        /// </summary>
        public bool IsOnScreen { get; private set; }

        /// <summary>
        /// Alias for the MvvmCross ViewModel, which can be null. The lifecycle, menu and tour-entry
        /// code therefore check it before use.
        /// </summary>
        private MoodOverviewViewModel OverviewViewModel => ViewModel;
        /// <summary>
        /// Request code passed to RequestPermissions and compared in OnRequestPermissionsResult.
        /// Results that carry any other code go to the base class.
        /// </summary>
        private int PermissionsRequestId = 0;

        /// <summary>
        /// One flag shared by BarTestButtonClick and DemoButtonClick. Each click of either handler
        /// flips it, and their loops or checkpoints stop once it reads false.
        /// </summary>
        private bool barTestIsRunning;

        private CardView coachMessageView;
        private TextView coachMessageTextView;
        private FrameLayout coachMessageTextViewFrame;
        private MicrophoneButton micButton;
        private View micLineLeft;
        private View micLineRight;
        /// <summary>
        /// Set on the first OnResume so the full bar animation plays once. Later resumes only reset
        /// the bars, and only while micHasBeenUsed is still false.
        /// </summary>
        private bool viewsAreInitialized = false;
        /// <summary>
        /// Set by the first microphone check change, whether from the user or from code. From then
        /// on, resumes leave the bars untouched.
        /// </summary>
        private bool micHasBeenUsed = false;
        /// <summary>
        /// The tour overlay currently shown. It is null before any tour step and after CloseTour.
        /// </summary>
        private AppShowcaseView showcaseView;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on first use. The first use happens in
        /// OnCreate, after the setup singleton has been initialized.
        /// </summary>
        private readonly Lazy<IMvxMessenger> messenger = new Lazy<IMvxMessenger>(() => Mvx.IoCProvider.Resolve<IMvxMessenger>());
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());
        /// <summary>
        /// Holding the token keeps the subscription alive, because MvvmCross messenger
        /// subscriptions are dropped once their token is collected.
        /// </summary>
        private MvxSubscriptionToken isTrialChangedMessageToken;
        /// <summary>
        /// Colors of the two lines beside the mic button, read from resources in OnCreate. The
        /// active color marks recording, the other marks idle.
        /// </summary>
        private Color micActiveColor;
        private Color micDeactiveColor;

        /// <summary>
        /// The MvvmCross setup is made available and initialized before base.OnCreate, because the
        /// MvxActivity base attaches the view model there. The theme switch follows base.OnCreate
        /// but must precede SetContentView, or the layout would inflate with the light theme.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            var setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext);
            setup.EnsureInitialized();

            base.OnCreate(bundle);

            if (this.IsDarkTheme())
            {
                this.SetTheme(Resource.Style.Theme_App_Dark);
            }

            SetContentView(Resource.Layout.MoodOverviewView);

            // Window may be null, hence the conditional call. The system bars get opaque black:
            // alpha 255 and all color channels 0.
            this.Window?.SetSystemBar(Color.Argb(255, 0, 0, 0));

            // Buttons
            micActiveColor = new Color(ContextCompat.GetColor(this, Resource.Color.mic_active));
            micDeactiveColor = new Color(ContextCompat.GetColor(this, Resource.Color.mic_deactive));

            coachMessageView = FindViewById<CardView>(Resource.Id.coach_message_card);
            coachMessageTextView = FindViewById<TextView>(Resource.Id.coach_message_textview);
            coachMessageTextViewFrame = FindViewById<FrameLayout>(Resource.Id.coach_message_textview_frame);

            micLineLeft = FindViewById<View>(Resource.Id.mic_line_left);
            micLineRight = FindViewById<View>(Resource.Id.mic_line_right);
            micButton = FindViewById<MicrophoneButton>(Resource.Id.micButton);
            // The handler fires on programmatic changes too. When TryAlignRecordingStateAndButton
            // sets Checked, MicCheckedChange runs again and executes the recording command.
            micButton.CheckedChange += MicCheckedChange;

            // Both helpers post to the UI thread, so the colors are applied after OnCreate
            // returns, using whatever state the view model has then.
            SetCoachMessageColors();
            SetMicButtonLineColors();

            // Trial status decides whether Rate or Purchase items appear, so the menu is rebuilt
            // on the main thread whenever it changes. Any exception from that rebuild is
            // swallowed.
            isTrialChangedMessageToken = messenger.Value.SubscribeOnMainThread<IsTrialChangedMessage>((_) => {
                try
                {
                    InvalidateOptionsMenu();
                }
                catch { }
            });
        }

        /// <summary>
        /// Refreshes the mood data and starts a new instance of this activity, then finishes the
        /// current one about one second later on the UI thread. The new instance is therefore
        /// started before the old one closes. Both steps are logged as debug analytics events.
        /// </summary>
        public void RestartActivity()
        {
            MoodDataRepository.Instance.RefreshMoods();

            analyticsService.Value.LogEvent(FirebaseEvents.DebugInfo, new System.Collections.Generic.Dictionary<string, string> { { "action", $"{nameof(RestartActivity)}()" } });
            var intent = new Android.Content.Intent(this, typeof(MoodOverviewView));
            StartActivity(intent);

            // Delayed close
            Task.Run(async () => {
                await Task.Delay(1000);
                UiDispatcher.BeginInvokeOnUiThread(() => {
                    analyticsService.Value.LogEvent(FirebaseEvents.DebugInfo, new System.Collections.Generic.Dictionary<string, string> { { "action", $"{nameof(RestartActivity)}() - {nameof(Finish)}()" } });
                    Finish();
                });
            });
        }

        /// <summary>
        /// Replaces the action bar title with a custom layout that shows the app name in upper
        /// case. The title is forced left-to-right so it does not mirror in RTL languages. Both
        /// OnResume and OnCreateOptionsMenu call this, so it runs again on every menu rebuild.
        /// </summary>
        private void CustomizeToolbar() {
            var view = this.LayoutInflater.Inflate(Resource.Layout.customtitlebar, null);
            var textView = view.FindViewById<TextView>(Resource.Id.title_textview);
            textView.Text = StringResources.Values["AppName"].ToUpper();
            textView.LayoutDirection = Android.Views.LayoutDirection.Ltr;
            // MatchParent width lets the title span the whole bar. Without the
            // SetDisplayShowCustomEnabled call that follows, the custom view would not be shown.
            SupportActionBar.SetCustomView(view, new AndroidX.AppCompat.App.ActionBar.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent));
            SupportActionBar.SetDisplayShowCustomEnabled(true);
        }

        /// <summary>
        /// async void means Android does not wait for this method. Everything after the await can
        /// run after OnPause, which is why IsOnScreen is set before the await and checked after it.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            IsOnScreen = true;
            analyticsService.Value.LogScreenView("Overview", this.GetType().Name);

            // Awaited before the styling calls below, so HasSelectedLanguageWideCoachMessages,
            // IsCoachMessageWarning and the tour step are read from an initialized view model.
            if (OverviewViewModel != null)
                await OverviewViewModel.EnsureInnitializedAsync();

            CustomizeToolbar();
            SetCoachMessageStyling();
            SetCoachMessageColors();
            // Subscribed on every resume and unsubscribed in OnPause. The two must stay paired, or
            // the handler would be attached several times, so a pause during the await above
            // leaves it off until the next resume.
            if(OverviewViewModel != null && IsOnScreen)
                OverviewViewModel.PropertyChanged += OverviewViewModelPropertyChanged;

            // The first resume plays the full rise-and-fall animation after about 200 ms. Later
            // resumes before any mic use only flash the bars briefly.
            if (viewsAreInitialized is false)
            {
                viewsAreInitialized = true;
                AnimatedBarsDelayed();
            }
            else if (micHasBeenUsed is false)
            {
                ResetAnimatedBars();
            }

            DebugService.WriteDebugMemmory();

            // Rebuilds the menu in case trial status changed while the screen was away.
            // HandleTourStep has to run after the await, because it reads the tour step from the
            // view model's TourService.
            InvalidateOptionsMenu();
            HandleTourStep();

            DebugService.WriteMemmoryStateRelease();

            DebugService.WriteScreenInfo();
        }

        /// <summary>
        /// Recording is always turned off when the screen is left. The handler detach here pairs
        /// with the attach in OnResume.
        /// </summary>
        protected override void OnPause()
        {
            if (OverviewViewModel != null)
            {
                OverviewViewModel.DisableRecording();
                OverviewViewModel.PropertyChanged -= OverviewViewModelPropertyChanged;
            }

            IsOnScreen = false;
            base.OnPause();
        }

        /// <summary>
        /// While the tour overlay is visible, Back does not leave the screen. An unfinished tour
        /// first asks whether to stop, and a finished one just closes the overlay. When no overlay
        /// is visible, Back finishes the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            if (showcaseView != null && showcaseView.Visibility == ViewStates.Visible)
            {
                if (OverviewViewModel != null && OverviewViewModel.TourService.IsTourCompleted() == false)
                {
                    var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
                    // The first callback, cancel, leaves the overlay as it is. The second marks
                    // the tour completed, so HandleTourStep returns early on later resumes, and
                    // then removes the overlay.
                    dialogService.OpenStopTourWarning((_) => {
                        // Cancel
                        // Close the dialog and remain in the tour
                    }, (_) => {
                        // Confirm
                        // User wants to quit the tour, mark it as completed
                        OverviewViewModel.TourService.MarkTourAsCompleted();
                        CloseTour();
                    });
                }
                else
                {
                    // Tour is already completed, just close it.
                    CloseTour();
                }
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Item ids are the MenuOptions values, the contract with OnOptionsItemSelected.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Language has an empty title and is always shown as an icon in the bar. The other
            // entries go into the overflow menu.
            var languageButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.Language, 0, string.Empty).SetIcon(Resource.Drawable.ic_error_outline_24dp);
            languageButton.SetShowAsAction(ShowAsAction.Always);

            // With trial status known, a non-trial user gets 8 items (Rate plus the 7 shared ones)
            // and a trial user gets 9 (Purchase and RecoverPurchase instead of Rate). With a null
            // view model both conditions hold, so all 10 items appear.
            if (OverviewViewModel is null || OverviewViewModel.IsTrial is false)
            {
                var rateUsButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.Rate, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.RateUs.Button"]));
                rateUsButton.SetShowAsAction(ShowAsAction.Never);
            }

            var shareButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.Share, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.ShareUs.Button"]));
            shareButton.SetShowAsAction(ShowAsAction.Never);

            var feedbackButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.Feedback, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.Feedback.Button"]));
            feedbackButton.SetShowAsAction(ShowAsAction.Never);

            var howToUseButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.HowToUse, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.HowToUse.Button"]));
            howToUseButton.SetShowAsAction(ShowAsAction.Never);

            var howItWorksButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.HowItWorks, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.HowItWorks.Button"]));
            howItWorksButton.SetShowAsAction(ShowAsAction.Never);

            var disclaimerButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.Disclaimer, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.Disclaimer.Button"]));
            disclaimerButton.SetShowAsAction(ShowAsAction.Never);

            var aboutUsButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.About, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.About.Button"]));
            aboutUsButton.SetShowAsAction(ShowAsAction.Never);

            if (OverviewViewModel is null || OverviewViewModel.IsTrial)
            {
                var purchaseButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.Purchase, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.Purchase.Button"]));
                purchaseButton.SetShowAsAction(ShowAsAction.Never);

                var recoverPurchaseButton = menu.Add(0, (int)MoodOverviewViewModel.MenuOptions.RecoverPurchase, 0, FirstToUpperCase(StringResources.Values["ApplicationBarMenuItem.RecoverPurchase.Button"]));
                recoverPurchaseButton.SetShowAsAction(ShowAsAction.Never);
            }

            // Rebuilding the menu also reapplies the custom title view.
            CustomizeToolbar();

            return true;
        }

        /// <summary>
        /// Capitalizes only the first character, and only for Latin-alphabet languages; for
        /// example, "rate us" becomes "Rate us". Null, empty and whitespace-only strings come back
        /// unchanged, as does any text in a non-Latin language.
        /// </summary>
        public string FirstToUpperCase(string input)
        {
            if (!StringResources.IsLatinAlphabetLanguage || string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            var first = input.First();
            return $"{first.ToString().ToUpper()}{input.Substring(1)}";
        }

        /// <summary>
        /// Each known id runs the matching view model command and reports the item as handled. This
        /// holds even when the view model is null and no command runs. Ids not listed return false.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case (int)MoodOverviewViewModel.MenuOptions.About: OverviewViewModel?.OpenAboutCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.HowItWorks: OverviewViewModel?.OpenHowitworksCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.Disclaimer: OverviewViewModel?.OpenDisclaimerCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.Purchase: OverviewViewModel?.OpenPurchaseCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.Rate: OverviewViewModel?.OpenRatePageCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.Feedback: OverviewViewModel?.OpenFeedbackMailCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.RecoverPurchase: OverviewViewModel?.RecoverPurchaseCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.Share: OverviewViewModel?.OpenShareOptionsCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.HowToUse: OverviewViewModel?.OpenHowToUseThisAppCommand.Execute(); return true;
                case (int)MoodOverviewViewModel.MenuOptions.Language: OverviewViewModel?.OpenLanguageCommand.Execute(); return true;

                default: break;
            }

            return false;
        }

        /// <summary>
        /// Chooses the tour overlay from TourService's step counter and does nothing once the tour
        /// is completed. Step 0 shows the intro plus the sleepy-bar explanation. Step 1 shows only
        /// the sleepy-bar explanation. Any higher step shows the final microphone step.
        /// </summary>
        private void HandleTourStep()
        {
            if (OverviewViewModel is null || OverviewViewModel.TourService.IsTourCompleted())
                return;

            // This guard compares the current step's dismiss text with the intro title. A resume
            // while the intro is on screen therefore does not stack a second overlay on top of it.
            if (showcaseView != null && showcaseView.CurrentStep?.DismissText == StringResources.Values["TourStep1.Title"])
                return; // the first tour step is showing, dont unload it.

            // For example, step 0 builds a two-step showcase (intro, then sleepy bar) and step 1
            // builds a one-step showcase (sleepy bar only).
            if (OverviewViewModel.TourService.GetTourStep() <= 1) {
                    // Create the showcase.
                    Showcase showcase = new Showcase();                

                if (OverviewViewModel.TourService.GetTourStep() == 0)
                {
                    // Introduction step on how to use the tour.
                    // Being here after the first step means a return from the detail page, so it is skipped then.
                    var tourStep1 = new ViewShowcaseStep()
                    {
                        DismissText = StringResources.Values["TourStep1.Title"],
                        ContentText = StringResources.Values["TourStep1.Message"],
                        DismissOnTouch = true,
                        MaskColor = Color.ParseColor("#EE000000"),
                    };

                    showcase.AddStep(tourStep1);
                }

                    // Explanation on the sleepy mood scale.
                    var sleepyView = this.FindViewById(Resource.Id.sleep_layout).FindViewById(Resource.Id.progress_bar_layout);

                    var tourStep2 = new ViewShowcaseStep(sleepyView)
                    {
                        DismissText = StringResources.Values["TourStep2.Title"],
                        ContentText = StringResources.Values["TourStep2.Message"],
                        Padding = 80,
                        DismissOnTouch = true,
                        FadeOutDuration = 400,
                    };

                    
                    showcase.AddStep(tourStep2);

                // Start tutorial
                showcaseView = AppShowcaseView.Create(this, showcase);
                showcaseView.IsWrittenRtl = OverviewViewModel.WriteSelectedLanguageRightToLeft;
                showcaseView.Animation = new AnticipateOvershootRenderer();
                showcaseView.Show(500);

                showcaseView.ShowcaseStarted += (sender, args) => {
                    analyticsService.Value.LogScreenView($"Tour started", this.GetType().Name);
                };

                showcaseView.StepDisplayed += (sender, args) => {
                    analyticsService.Value.LogScreenView($"Tour step {args?.StepIndex}", this.GetType().Name);
                };

                // Finishing the overview steps advances the counter and opens the Irritated mood
                // detail, so the tour continues on that page. Once the tour is marked completed,
                // this handler does nothing.
                showcaseView.ShowcaseCompleted += (sender, e) => {
                    if (OverviewViewModel.TourService.IsTourCompleted())
                        return;

                    OverviewViewModel.TourService.IncrementTourStep();

                    OpenMoodDetail(Mood.Irritated);                    
                };
            }
            else
            {
                // The old overlay reference is cleared before the final microphone step is built.
                showcaseView = null;

                Showcase showcase = new Showcase();

                var tourStep6 = new ViewShowcaseStep(micButton)
                {
                    DismissText = StringResources.Values["TourStep6.Title"],
                    ContentText = StringResources.Values["TourStep6.Message"],
                    DismissOnTouch = true,
                    Padding = 100,
                };

                showcase.AddStep(tourStep6);

                showcaseView = AppShowcaseView.Create(this, showcase);
                showcaseView.IsWrittenRtl = OverviewViewModel.WriteSelectedLanguageRightToLeft;
                showcaseView.Animation = new AnticipateOvershootRenderer();
                showcaseView.Show(200);
                // Finishing this last step marks the whole tour completed, so later resumes return
                // at the first check of HandleTourStep.
                showcaseView.ShowcaseCompleted += (sender, e) => {
                    OverviewViewModel.TourService.MarkTourAsCompleted();
                    showcase = null;
                };
            }
        }

        /// <summary>
        /// Clears the field after closing, so a second call returns at once.
        /// </summary>
        private void CloseTour()
        {
            if (showcaseView == null)
                return;

            showcaseView.Close();
            showcaseView = null;
        }

        private void Test()
        {
            Tester.TestRawFile(this);
        }

        /// <summary>
        /// Start and stop pass true and false to the same toggle command. With a null view model,
        /// neither does anything.
        /// </summary>
        private void StartAudioRecordService()
        {
            OverviewViewModel?.ToggleRecordingCommand.Execute(true);
        }

        private void StopAudioRecordService()
        {
            OverviewViewModel?.ToggleRecordingCommand.Execute(false);
        }
       
        /// <summary>
        /// Sets all five scores to 0.2, waits 100 ms, then sets them to 0. The zero comes from the
        /// locals, so the bars end at 0 whatever values they held before.
        /// </summary>
        private async void ResetAnimatedBars() {
            var minimumValue = 0.2;
            var previousHungryScore = 0.0;
            var previousBurpyScore = 0.0;
            var previousWindyScore = 0.0;
            var previousSleepyScore = 0.0;
            var previousIrritatedScore = 0.0;
            var delayBetweenBars = 100;

            OverviewViewModel.WindyScore = minimumValue;
            OverviewViewModel.BurpyScore = minimumValue;
            OverviewViewModel.SleepyScore = minimumValue;
            OverviewViewModel.HungryScore = minimumValue;
            OverviewViewModel.IrritatedScore = minimumValue;

            await Task.Delay(delayBetweenBars);            

            OverviewViewModel.WindyScore = previousWindyScore;
            OverviewViewModel.BurpyScore = previousBurpyScore;
            OverviewViewModel.SleepyScore = previousSleepyScore;
            OverviewViewModel.HungryScore = previousHungryScore;
            OverviewViewModel.IrritatedScore = previousIrritatedScore;
        }

        /// <summary>
        /// The delegate runs on the UI thread, and the 200 ms await resumes there, so AnimatedBars
        /// sets the scores on that thread.
        /// </summary>
        private void AnimatedBarsDelayed() {
            UiDispatcher.BeginInvokeOnUiThread(async () => {
                await Task.Delay(200);
                AnimatedBars();
            });
        }

        /// <summary>
        /// Plays a staggered wave. Counting from the call, Windy goes to 1 at 30 ms, Burpy and
        /// Sleepy at 130 ms, and Hungry and Irritated at 230 ms. The bars then fall back to 0 in
        /// the same order at 1130, 1230 and 1330 ms.
        /// </summary>
        private async void AnimatedBars()
        {
            int delayBetweenBars = 100;
            int singleBarAnimationDuration = 900;

            double previousHungryScore = 0.0;
            double previousBurpyScore = 0.0;
            double previousWindyScore = 0.0;
            double previousSleepyScore = 0.0;
            double previousIrritatedScore = 0.0;

            await Task.Delay(30);
            OverviewViewModel.WindyScore = 1;

            await Task.Delay(delayBetweenBars);
            OverviewViewModel.BurpyScore = 1;
            OverviewViewModel.SleepyScore = 1;

            await Task.Delay(delayBetweenBars);
            OverviewViewModel.HungryScore = 1;
            OverviewViewModel.IrritatedScore = 1;

            await Task.Delay(singleBarAnimationDuration);
            OverviewViewModel.WindyScore = previousWindyScore;

            await Task.Delay(delayBetweenBars);
            OverviewViewModel.BurpyScore = previousBurpyScore;
            OverviewViewModel.SleepyScore = previousSleepyScore;

            await Task.Delay(delayBetweenBars);
            OverviewViewModel.HungryScore = previousHungryScore;
            OverviewViewModel.IrritatedScore = previousIrritatedScore;
        }

        /// <summary>
        /// Sets a fixed sample state: Sleepy is dominant at 0.95, Burpy is 0.4 and the rest are
        /// 0.05, with the non-warning "nothing recognized yet" coach message.
        /// </summary>
        public async void BarSetButtonClick(object sender, EventArgs e)
        {
            OverviewViewModel.HungryScore = 0.05;
            OverviewViewModel.BurpyScore = 0.4;
            OverviewViewModel.IrritatedScore = 0.05;
            OverviewViewModel.WindyScore = 0.05;
            OverviewViewModel.SleepyScore = 0.95;

            OverviewViewModel.IsCoachMessageWarning = false;
            OverviewViewModel.CoachMessage = StringResources.Values["QualityState.NothingRecognizedYet.CoachMessage"];
        }

        /// <summary>
        /// The first click starts the loop and the next click flips the flag so the loop exits
        /// after its current delay. Values above 0.9 snap to 1 and values below 0.1 snap to 0; for
        /// example, 0.93 becomes 1, 0.05 becomes 0 and 0.5 stays as it is.
        /// </summary>
        public async void BarTestButtonClick(object sender, EventArgs e)
        {
            Random randomGenerator = new Random();

            barTestIsRunning = !barTestIsRunning;

            while (barTestIsRunning)
            {
                var newValue = randomGenerator.NextDouble();
                if (newValue > 0.9)
                {
                    newValue = 1;
                }

                if(newValue < 0.1)
                {
                    newValue = 0;
                }

                // Next(1, 6) excludes its upper bound, so it returns 1 to 5, one value for each of
                // the five bars below.
                var randomIndex = randomGenerator.Next(1, 6);
                switch (randomIndex)
                {
                    case 1:
                        OverviewViewModel.HungryScore = newValue;
                        break;
                    case 2:
                        OverviewViewModel.BurpyScore = newValue;
                        break;
                    case 3:
                        OverviewViewModel.IrritatedScore = newValue;
                        break;
                    case 4:
                        OverviewViewModel.WindyScore = newValue;
                        break;
                    case 5:
                        OverviewViewModel.SleepyScore = newValue;
                        break;
                }

                // Waits between 10 and 499 ms before the next change.
                int randomDelay = randomGenerator.Next(10, 500);
                await Task.Delay(randomDelay);
            }
        }

        // Screenshots!
        public async void ScreenshotButtonClick(object sender, EventArgs e)
        {
            micLineLeft.SetBackgroundColor(micActiveColor);
            micLineRight.SetBackgroundColor(micActiveColor);

            OverviewViewModel.CoachMessage = StringResources.Values["QualityState.Recognized.CoachMessage"];
            OverviewViewModel.SleepyScore = 0.8;
            OverviewViewModel.BurpyScore = 0.35;
            OverviewViewModel.Volume = 70;
        }

        /// <summary>
        /// Runs a scripted demo that shares barTestIsRunning with the bar test. A click while the
        /// demo is running turns the lines to the idle color and shows the stopped message. The
        /// script checks the flag only between phases, so a stop takes effect at the next
        /// checkpoint, and the volume steps before it still play.
        /// </summary>
        public async void DemoButtonClick(object sender, EventArgs e)
        {
            barTestIsRunning = !barTestIsRunning;

            if (!barTestIsRunning)
            {
                micLineLeft.SetBackgroundColor(micDeactiveColor);
                micLineRight.SetBackgroundColor(micDeactiveColor);

                OverviewViewModel.CoachMessage = StringResources.Values["QualityState.Stopped.CoachMessage"];
                return;
            }

            micLineLeft.SetBackgroundColor(micActiveColor);
            micLineRight.SetBackgroundColor(micActiveColor);

            OverviewViewModel.CoachMessage = StringResources.Values["QualityState.NothingRecognizedYetJustStarted.CoachMessage"];

            await Task.Delay(500);
            OverviewViewModel.Volume = 30;
            await Task.Delay(300);
            OverviewViewModel.Volume = 60;
            await Task.Delay(200);
            OverviewViewModel.Volume = 90;
            await Task.Delay(300);
            OverviewViewModel.Volume = 40;
            await Task.Delay(200);
            OverviewViewModel.Volume = 95;
            await Task.Delay(300);
            OverviewViewModel.Volume = 50;
            await Task.Delay(200);
            OverviewViewModel.Volume = 100;
            await Task.Delay(200);
            OverviewViewModel.Volume = 70;
            await Task.Delay(300);
            OverviewViewModel.Volume = 30;
            await Task.Delay(200);
            OverviewViewModel.Volume = 85;

            // In each phase after this one, Windy climbs (0.3, then 0.6, then 0.8) while Burpy and
            // Irritated fade, so Windy ends as the leading bar.
            if (!barTestIsRunning) return;
            OverviewViewModel.CoachMessage = StringResources.Values["QualityState.Recognized.CoachMessage"];

            OverviewViewModel.IrritatedScore = 0.2;
            await Task.Delay(200);
            OverviewViewModel.Volume = 0;
            await Task.Delay(200);
            OverviewViewModel.Volume = 60;
            await Task.Delay(300);
            OverviewViewModel.Volume = 90;
            await Task.Delay(100);
            OverviewViewModel.Volume = 50;
            await Task.Delay(200);
            OverviewViewModel.Volume = 20;

            if (!barTestIsRunning) return;
            OverviewViewModel.BurpyScore = 0.2;
            OverviewViewModel.IrritatedScore = 0.1;
            await Task.Delay(200);
            OverviewViewModel.Volume = 0;
            await Task.Delay(100);
            OverviewViewModel.Volume = 80;
            await Task.Delay(200);
            OverviewViewModel.Volume = 50;
            await Task.Delay(200);
            OverviewViewModel.Volume = 90;
            await Task.Delay(100);
            OverviewViewModel.Volume = 20;
            await Task.Delay(200);
            OverviewViewModel.Volume = 70;
            await Task.Delay(300);
            OverviewViewModel.Volume = 80;

            if (!barTestIsRunning) return;
            OverviewViewModel.BurpyScore = 0.1;
            OverviewViewModel.IrritatedScore = 0.1;
            OverviewViewModel.WindyScore = 0.3;
            await Task.Delay(100);
            OverviewViewModel.Volume = 0;
            await Task.Delay(400);
            OverviewViewModel.Volume = 80;
            await Task.Delay(200);
            OverviewViewModel.Volume = 30;
            await Task.Delay(100);
            OverviewViewModel.Volume = 60;
            await Task.Delay(200);
            OverviewViewModel.Volume = 20;
            await Task.Delay(200);
            OverviewViewModel.Volume = 40;
            await Task.Delay(200);
            OverviewViewModel.Volume = 20;

            if (!barTestIsRunning) return;
            OverviewViewModel.BurpyScore = 0.15;
            OverviewViewModel.IrritatedScore = 0;
            OverviewViewModel.WindyScore = 0.6;
            await Task.Delay(100);
            OverviewViewModel.Volume = 0;
            await Task.Delay(500);
            OverviewViewModel.Volume = 90;
            await Task.Delay(200);
            OverviewViewModel.Volume = 30;
            await Task.Delay(100);
            OverviewViewModel.Volume = 70;
            await Task.Delay(200);
            OverviewViewModel.Volume = 20;
            await Task.Delay(100);
            OverviewViewModel.Volume = 50;
            await Task.Delay(200);
            OverviewViewModel.Volume = 10;

            if (!barTestIsRunning) return;
            OverviewViewModel.BurpyScore = 0.1;
            OverviewViewModel.IrritatedScore = 0;
            OverviewViewModel.WindyScore = 0.8;
            await Task.Delay(100);
            OverviewViewModel.Volume = 0;
            await Task.Delay(400);
            OverviewViewModel.Volume = 80;
            await Task.Delay(200);
            OverviewViewModel.Volume = 30;
            await Task.Delay(100);
            OverviewViewModel.Volume = 60;
            await Task.Delay(200);
            OverviewViewModel.Volume = 20;
            await Task.Delay(200);
            OverviewViewModel.Volume = 40;
            await Task.Delay(200);
            OverviewViewModel.Volume = 20;
            await Task.Delay(100);
            OverviewViewModel.Volume = 0;
            await Task.Delay(400);
            OverviewViewModel.Volume = 90;
            await Task.Delay(200);
            OverviewViewModel.Volume = 30;
            await Task.Delay(100);
            OverviewViewModel.Volume = 70;
            await Task.Delay(200);
            OverviewViewModel.Volume = 20;
            await Task.Delay(100);
            OverviewViewModel.Volume = 50;
            await Task.Delay(200);
            OverviewViewModel.Volume = 10;

            // Unchecking the mic raises CheckedChange, so the demo ends by running
            // StopAudioRecordService through MicCheckedChange.
            await Task.Delay(400);
            OverviewViewModel.Volume = 0;
            micButton.Checked = false;
        }

        #region Microphone button states

        /// <summary>
        /// Checking routes through the permission check before recording starts, while unchecking
        /// stops recording at once. Both the user and code (TryAlignRecordingStateAndButton,
        /// DemoButtonClick) can trigger this.
        /// </summary>
        private void MicCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            micHasBeenUsed = true;

            if (e.IsChecked)
            {
                InvokePermissionRequiredAction(StartAudioRecordService);
            }
            else
            {
                StopAudioRecordService();
            }
        }

        #endregion

        /// <summary>
        /// The command receives the enum name as a string; for example, Mood.Irritated is passed as
        /// "Irritated".
        /// </summary>
        public void OpenMoodDetail(Mood mood)
        {
            OverviewViewModel?.OpenDetailCommand.Execute(mood.ToString());
        }

        public void OpenMoodTooltip(Mood mood)
        {
            OverviewViewModel?.OpenTooltipCommand.Execute(mood.ToString());
        }

        #region Coach message

        /// <summary>
        /// Wide-message languages get 10 sp of horizontal padding and other languages 20 sp. The
        /// value is converted to pixels; for example, 20 sp with a scaled density of 3 gives 60 px.
        /// Padding and text size are changed only when they differ from the current value by more
        /// than 2 px, so repeated resumes do not keep reapplying them.
        /// </summary>
        private void SetCoachMessageStyling()
        {
            if (OverviewViewModel is null)
                return;

            int TOLLERANCE = 2;
            var hasSelectedLanguageWideCoachMessages = OverviewViewModel.HasSelectedLanguageWideCoachMessages;

            // Only update the padding when it differs more than the tolerance
            int targetCoachMessagePadding = hasSelectedLanguageWideCoachMessages ? 10 : 20;
            DisplayMetrics displayMetrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            var currentPadding = this.coachMessageTextViewFrame.PaddingLeft;
            var targetPadding = (int)TypedValue.ApplyDimension(ComplexUnitType.Sp, targetCoachMessagePadding, displayMetrics);
            if (Math.Abs(currentPadding - targetPadding) > TOLLERANCE)
            {
                this.coachMessageTextViewFrame.SetPadding(targetPadding, this.coachMessageTextViewFrame.PaddingTop, targetPadding, this.coachMessageTextViewFrame.PaddingBottom);
            }

            float currentTextSize = this.coachMessageTextView.TextSize;
            float defaultTextSize = this.Resources.GetDimension(Resource.Dimension.too_loud_text_size);
            // too_loud_text_size is read in pixels and scaled to 90% for wide-message languages;
            // for example, 40 px becomes 36 px.
            float targetTextSize = hasSelectedLanguageWideCoachMessages ? defaultTextSize * 0.9f : defaultTextSize;
            if (Math.Abs(targetTextSize - currentTextSize) > TOLLERANCE)
            {
                // Fixes a bug on some devices that the text "jumps" without resetting the default textsize.
                var lemonTextView = this.coachMessageTextView as LemonFontTextView;
                // Only a LemonFontTextView is updated, and setting DefaultTextSize first keeps it
                // in step with the new size. Any other TextView keeps its current size.
                if (lemonTextView is not null)
                {
                    lemonTextView.DefaultTextSize = targetTextSize;
                    // The cast drops the fraction, so 40.5 px is applied as 40 px.
                    lemonTextView.SetTextSize(ComplexUnitType.Px, (int)targetTextSize);
                }
            }
        }

        /// <summary>
        /// Posted to the UI thread, so callers on any thread can use it. A warning state picks the
        /// warning background and text colors, and a null view model counts as no warning.
        /// </summary>
        private void SetCoachMessageColors()
        {
            UiDispatcher.BeginInvokeOnUiThread(() => {
                bool isCoachMessageWarning = OverviewViewModel != null && OverviewViewModel.IsCoachMessageWarning;

                var backColor = isCoachMessageWarning ? new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.warning)) : new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.coach_card));
                this.coachMessageView.SetCardBackgroundColor(backColor);

                var textColor = isCoachMessageWarning ? new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.coach_message_warning_text)) : new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.coach_message_text));
                this.coachMessageTextView.SetTextColor(textColor);

            });
        }

        /// <summary>
        /// The lines take the active color while the view model is recording and the idle color
        /// otherwise, including when the view model is null.
        /// </summary>
        private void SetMicButtonLineColors()
        {
            UiDispatcher.BeginInvokeOnUiThread(() => {

                bool isRecording = OverviewViewModel != null && OverviewViewModel.IsRecording;
                var activeColor = isRecording ? micActiveColor : micDeactiveColor;
                micLineLeft.SetBackgroundColor(activeColor);
                micLineRight.SetBackgroundColor(activeColor);
            });
        }

        #endregion

        /// <summary>
        /// Reacts to IsCoachMessageWarning and IsRecording only and ignores every other property.
        /// It receives events only between OnResume and OnPause.
        /// </summary>
        private void OverviewViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(OverviewViewModel.IsCoachMessageWarning))
            {
                SetCoachMessageColors();
            }

            if(e.PropertyName == nameof(OverviewViewModel.IsRecording))
            {
                TryAlignRecordingStateAndButton();
            }
        }

        /// <summary>
        /// Setting Checked raises MicCheckedChange, which runs the toggle command with the new
        /// state. The inequality test keeps that from happening when button and state already
        /// agree. Exceptions are swallowed, which leaves the button and lines as they were.
        /// </summary>
        private void TryAlignRecordingStateAndButton()
        {
            try
            {
                // In case audio recording was initialized, but on resume, UI was not updated
                // Align ViewModel Recording state and Button state
                if (OverviewViewModel.IsRecording != micButton.Checked)
                    micButton.Checked = OverviewViewModel.IsRecording;

                // Update button lines
                SetMicButtonLineColors();
            }
            catch { }
        }

        /// <summary>
        /// If record-audio is already granted, the action runs at once. Otherwise Android's
        /// ShouldShowRequestPermissionRationale decides what happens. When it returns false, a
        /// dialog explains first; its positive button requests the permission, and its negative
        /// button puts the button back in line with the view model. When it returns true, the
        /// request is made directly. After a request, the action passed in is not called;
        /// OnRequestPermissionsResult starts recording itself.
        /// </summary>
        private void InvokePermissionRequiredAction(Action permissionRequiredAction)
        {
            string permission = Android.Manifest.Permission.RecordAudio;
            Android.Content.PM.Permission grantResult = ContextCompat.CheckSelfPermission(this, permission);

            if (grantResult != Android.Content.PM.Permission.Granted)
            {
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, permission) is false)
                {
                    // Exit now, show dialog choice instead!
                    var themeResourceId = this.IsDarkTheme() ? Resource.Style.MyAlertDialogDarkTheme : Resource.Style.MyAlertDialogTheme;
                    new AndroidX.AppCompat.App.AlertDialog.Builder(this, themeResourceId)
                        .SetMessage(StringResources.Values["MicrophonePermissionMessage"])
                        .SetPositiveButton(StringResources.Values["PositiveConfirmButton"], (s, a) => {
                            ActivityCompat.RequestPermissions(this, new String[] { permission }, PermissionsRequestId);
                        })
                        .SetNegativeButton(StringResources.Values["NegativeConfirmButton"], (s, a) => {
                            TryAlignRecordingStateAndButton();
                        })
                        .Create()
                        .Show();
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new String[] { permission }, PermissionsRequestId);
                }
            }
            else
            {
                permissionRequiredAction.Invoke();
            }
        }

        /// <summary>
        /// Results go to Xamarin.Essentials first so that its own permission requests are
        /// completed. For this screen's request code, an empty result array or any denial shows a
        /// toast and realigns the button. For example, [Granted] starts recording, while [] from a
        /// cancelled request shows the toast.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == PermissionsRequestId)
            {
                // Note: If request is cancelled, the result arrays are empty, which counts as denied.
                if (grantResults.Length == 0 || grantResults.Any(g => g == Permission.Denied))
                {
                    // Permission denied.
                    Toast.MakeText(this, StringResources.Values["NoneMicrophonePermissionError"], ToastLength.Long).Show();
                    TryAlignRecordingStateAndButton();
                }
                else
                {
                    // Permission granted
                    StartAudioRecordService();
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        /// <summary>
        /// Converts the screen size to dp by dividing pixels by density; for example, 1080 px wide
        /// at density 3 gives 360 dp.
        /// </summary>
        private void GetScreenSize()
        {
            Display display = this.WindowManager.DefaultDisplay;
            DisplayMetrics metrics = new DisplayMetrics();
            display.GetMetrics(metrics);

            float displayDensity = this.Resources.DisplayMetrics.Density;
            float dpHeight = metrics.HeightPixels / displayDensity;
            float dpWidth = metrics.WidthPixels / displayDensity;
        }
    }
}
