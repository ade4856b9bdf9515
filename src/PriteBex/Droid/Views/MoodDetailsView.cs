/*
 * Shows one mood's three text tabs (what to do, how to recognise it, how to prevent it) in a
 * swipeable pager, with an optional guided tour over the tab headers. OnCreate picks the day or
 * night theme, builds the three tab fragments, attaches them to the ViewPager, binds the TabLayout
 * to it, puts a custom title view on each tab and may start the tour. OnResume awaits the view
 * model's LoadAsync, styles the toolbar, then posts LoadContent to the UI thread, which fills the
 * tabs and hides the loading screen. The tabViews array and showcaseView are shared across these
 * lifecycle methods, so the setup order in OnCreate matters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using AppShowcase;
using AppShowcase.Showcases;
using PriteBex.Droid.Helpers;
using PriteBex.Droid.Services;
using VelroZa.Core.Common;
using VelroZa.Core.Data;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Services;
using VelroZa.Core.ViewModels;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.ViewPager;
using ActionBar = AndroidX.AppCompat.App.ActionBar;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PriteBex.Droid.Views
{
    [Activity(Theme = "@style/AppThemeDetail", Exported = false, ScreenOrientation = ScreenOrientation.Portrait, MainLauncher = false)]
    public class MoodDetailsView : MvxActivity
    {
        /// <summary>
        /// Cast of the MvvmCross view model; yields null if none is bound or it is of another type.
        /// </summary>
        private MoodDetailsViewModel MoodDetailsViewModel => ViewModel as MoodDetailsViewModel;

        /// <summary>
        /// Resolved from the IoC container on first use of Value, not when the activity is
        /// constructed.
        /// </summary>
        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());

        private TabLayout tabLayout;
        private ViewPager viewPager;
        /// <summary>
        /// Index order matches the adapter pages and tab positions: 0 what to do, 1 how to
        /// recognise, 2 how to prevent.
        /// </summary>
        private readonly MarkdownView[] tabViews = new MarkdownView[3];
        
        private bool isContentInitialized;
        private AppShowcaseView showcaseView;
        /// <summary>
        /// Theme chosen in OnCreate; it is saved so that a restore under a different theme can be
        /// detected.
        /// </summary>
        private bool usesDarkMode;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            usesDarkMode = IsDarkModeEnabled();
            // The theme must be set before SetContentView so the inflated layout picks up the
            // night styles.
            if (usesDarkMode)
            {
                SetTheme(Resource.Style.AppThemeDetail_Night);
            }
            
            Window?.SetSystemBar(Color.Argb(255, 0, 0, 0));
            
            DebugService.WriteDebugMemmory();
            SetContentView(Resource.Layout.fragment_mood_details);
            
            // The up arrow is handled in OnOptionsItemSelected as a back press.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            
            tabViews[0] = new MoodDetailsTabWithExpandableImagesView();
            tabViews[1] = new MoodDetailsTabWithExpandableImagesView();
            tabViews[2] = new MoodDetailsTabView();
            
            viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
            // The adapter is attached before SetupWithViewPager so the TabLayout creates one tab
            // per page, which SetupTab then reaches through GetTabAt.
            SetupViewPager();

            tabLayout = FindViewById<TabLayout>(Resource.Id.tablayout);
            tabLayout.SetupWithViewPager(viewPager);
            // With no view model the tabs fall back to left-to-right.
            tabLayout.LayoutDirection = MoodDetailsViewModel != null && MoodDetailsViewModel.WriteSelectedLanguageRightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;

            SetupTab(0, StringResources.Values["MoodDetailsView.WhatToDoTab.Title"]);
            SetupTab(1, StringResources.Values["MoodDetailsView.HowToHearItTab.Title"]);
            SetupTab(2, StringResources.Values["MoodDetailsView.HowToPreventItTab.Title"]);

            // Runs after SetupTab because each tour step is anchored on a tab's custom view.
            HandleTourStep();
            // The first page shown raises no PageSelected, so OnResume logs it instead.
            viewPager.PageSelected += ViewPagerOnPageSelected;
        }
        
        private bool IsDarkModeEnabled()
        {
            return this.IsDarkTheme();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("UiMode", usesDarkMode ? "Dark" : "Light");
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            string uiMode = savedInstanceState.GetString("UiMode");
            // A missing or unknown value maps to null, and no comparison is made.
            bool? savedUsesDarkMode = uiMode switch
            {
                "Light" => false,
                "Dark" => true,
                _ => null
            };
            bool isDarkModeEnabled = this.IsDarkTheme();
            // For example, "Dark" was saved but the current theme is light: the activity finishes
            // instead of restoring under the other theme.
            if (savedUsesDarkMode.HasValue && savedUsesDarkMode != isDarkModeEnabled)
            {
                Finish();
            }

            base.OnRestoreInstanceState(savedInstanceState);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwards the result to Xamarin.Essentials so its pending permission requests can
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // While the tour is shown and not completed, back opens a warning instead of leaving.
            // Approving keeps the tour running; declining closes it, marks it complete and closes
            // the screen.
            if (showcaseView != null && MoodDetailsViewModel != null && !MoodDetailsViewModel.TourService.IsTourCompleted())
            {
                IDialogService dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
                dialogService.OpenStopTourWarning(onApprovedAction: _ => {}, onDeclinedAction: _ =>
                {
                    CloseTour();
                    MoodDetailsViewModel.TourService.MarkTourAsCompleted();
                    MoodDetailsViewModel.Close();
                });

                return;
            }

            base.OnBackPressed();
        }

        private void ViewPagerOnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // The returned task is not awaited; the tab is logged right away.
            MoodDetailsViewModel?.CheckRequestsCommand.ExecuteAsync(null);
            OnTabLoaded(e.Position);
        }

        private void OnTabLoaded(int position)
        {
            // A position outside 0 to 2 leaves the name empty, logging "Detail  " followed by the
            // mood.
            string tabName = string.Empty;
            switch (position)
            {
                case 0:
                    tabName = "Act";
                    break;
                case 1:
                    tabName = "Recognize";
                    break;
                case 2:
                    tabName = "Prevent";
                    break;
            }

            analyticsService.Value.LogScreenView($"Detail {tabName} {MoodDetailsViewModel.Mood}", GetType().Name);
        }

        private void SetupTab(int tabNumber, string tabTitle)
        {
            // Inflated with no parent, and the cast requires the layout's root to be a TextView.
            TextView tabView = (TextView)LayoutInflater.From(this).Inflate(Resource.Layout.custom_tab_layout, null);
            tabView.Text = tabTitle.ToUpper();
            tabLayout.GetTabAt(tabNumber).SetCustomView(tabView);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's up arrow arrives under the platform Home id.
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override async void OnResume()
        {
            DebugService.WriteMemoryState();
            base.OnResume();
            // Logs the current tab on every resume, including the first, which PageSelected never
            // reports.
            OnTabLoaded(viewPager.CurrentItem);

            // The view model must finish loading before the toolbar and the tabs read its mood,
            // name, colour and texts.
            await MoodDetailsViewModel.LoadAsync();
            try
            {
                CustomizeToolbar();
            }
            catch (Java.Lang.Exception exception)
            {
                // Java exceptions from toolbar styling are logged and swallowed so the content
                // still loads.
                analyticsService.Value.LogError(exception, "CustomizeToolbar Exception, probably due to resuming detail screen after kill");
            }
            
            // After a short delay the content is posted to the UI thread, as view updates require;
            // the task LoadContent returns is not awaited.
            await Task.Delay(100);
            await Task.Run(async () =>
            {
                UiDispatcher.BeginInvokeOnUiThread(() => { LoadContent(); });
            });

            // Runs once LoadContent is queued, not once it has finished.
            MoodDetailsViewModel.ValidateTrial();
        }

        /// <summary>
        /// Contains no await, so it runs synchronously on the UI thread it is posted to.
        /// </summary>
        public async Task LoadContent()
        {
            // MoodColorKey is stored without the leading '#'. For example, "FF8800" becomes
            // "#FF8800". ParseColor accepts only RRGGBB or AARRGGBB hex digits, so a blank key
            // leaves the default colour, as the toolbar does.
            Color color = string.IsNullOrWhiteSpace(MoodDetailsViewModel.MoodColorKey) ? default(Color) : Color.ParseColor("#" + MoodDetailsViewModel.MoodColorKey);

            DebugService.WriteDebugMemmory();
            LayoutDirection layoutDirection = MoodDetailsViewModel.WriteSelectedLanguageRightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;
            // Each tab gets its text, the mood colour, the mood and its own section label, plus
            // the text direction.
            tabViews[0].SetContent(MoodDetailsViewModel.WhatToDo, color, MoodDetailsViewModel.Mood, "Solution", layoutDirection);
            tabViews[1].SetContent(MoodDetailsViewModel.HowToHearIt, color, MoodDetailsViewModel.Mood, "Recognition", layoutDirection);
            tabViews[2].SetContent(MoodDetailsViewModel.HowToPreventIt, color, MoodDetailsViewModel.Mood, "Prevention", layoutDirection);
            
            DebugService.WriteDebugMemmory();
            View loadingScreen = FindViewById<View>(Resource.Id.fragmentLoadingScreen);
            // Invisible rather than Gone, so the loading screen keeps its space in the layout.
            loadingScreen.Visibility = ViewStates.Invisible;
        }

        protected override void OnPause()
        {
            // The tour is dropped on pause and not rebuilt on resume, because HandleTourStep runs
            // only from OnCreate.
            showcaseView?.Recycle();
            showcaseView = null;
            base.OnPause();
        }

        private void CloseTour()
        {
            // The null check makes repeated calls harmless, for example after OnPause has already
            // cleared the view.
            if (showcaseView == null)
            {
                return;
            }

            showcaseView.Close();
            showcaseView = null;
        }

        protected override void OnDestroy()
        {
            // Releases the managed wrappers of the pager, tab bar, tab fragments and custom
            // toolbar view.
            tabLayout?.Dispose();
            viewPager?.Dispose();
            DebugService.WriteDebugMemmory();
            tabViews[0]?.Dispose();
            tabViews[1]?.Dispose();
            tabViews[2]?.Dispose();
            DebugService.WriteDebugMemmory();
            SupportActionBar.CustomView?.Dispose();

            base.OnDestroy();
        }

        private void HandleTourStep()
        {
            // A stored step of 5 or more skips the tour; completing it stores 5, so it is shown at
            // most until then.
            if (MoodDetailsViewModel.TourService.GetTourStep() >= 5)
            {
                return;
            }

            var showCase = new Showcase();

            // Targets the title view that SetupTab put on the first tab; padding 100 widens the
            // highlight around it.
            View tabView3 = tabLayout.GetTabAt(0).CustomView;
            showCase.AddStep(new ViewShowcaseStep(tabView3)
            {
                DismissText = StringResources.Values["TourStep3.Title"],
                ContentText = StringResources.Values["TourStep3.Message"],
                Padding = 100,
                DismissOnTouch = true
            });

            View tabView4 = tabLayout.GetTabAt(1).CustomView;
            showCase.AddStep(new ViewShowcaseStep(tabView4)
            {
                DismissText = StringResources.Values["TourStep4.Title"],
                ContentText = StringResources.Values["TourStep4.Message"],
                Padding = 100,
                DismissOnTouch = true
            });

            View tabView5 = tabLayout.GetTabAt(2).CustomView;
            showCase.AddStep(new ViewShowcaseStep(tabView5)
            {
                DismissText = StringResources.Values["TourStep5.Title"],
                ContentText = StringResources.Values["TourStep5.Message"],
                Padding = 100,
                DismissOnTouch = true
            });

            // StepDisplayed and ShowcaseCompleted handlers are attached after Show is called with
            // a 500 delay argument.
            showcaseView = AppShowcaseView.Create(this, showCase);
            showcaseView.IsWrittenRtl = MoodDetailsViewModel.WriteSelectedLanguageRightToLeft;
            showcaseView.Animation = new AppShowcase.Renderers.AnticipateOvershootRenderer();
            showcaseView.Show(500L);
            showcaseView.StepDisplayed += (sender, args) =>
            {
                // args may be null, which logs "Tour step " with no index.
                var stepIndex = args?.StepIndex;
                analyticsService.Value.LogScreenView($"Tour step {stepIndex}", GetType().Name);
            };
            showcaseView.ShowcaseCompleted += (sender, e) =>
            {
                // Finishing every step records step 5 and closes the screen.
                MoodDetailsViewModel.TourService.SetTourStep(5);
                
                MoodDetailsViewModel.Close();
            };
        }

        private void CustomizeToolbar()
        {
            // Inflated without a parent; the action bar supplies one in SetCustomView below.
            View view = LayoutInflater?.Inflate(Resource.Layout.custom_toolbar, null);
            if (view is null || MoodDetailsViewModel is null)
            {
                return;
            }

            TextView textView = view.FindViewById<TextView>(Resource.Id.title);
            if (textView != null)
            {
                textView.Text = MoodDetailsViewModel.MoodName?.ToUpper();
            }

            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.image);
            if (imageView != null)
            {
                imageView.SetVectorXmlFromDrawableResource(MoodDetailsViewModel.IconSvgSource);
            }

            if (SupportActionBar != null)
            {
                SupportActionBar.SetDisplayShowTitleEnabled(false);
                SupportActionBar.SetDisplayUseLogoEnabled(false);
                SupportActionBar.SetDisplayShowCustomEnabled(true);

                // Full width and a fixed height of 300 pixels.
                SupportActionBar.SetCustomView(view, new ActionBar.LayoutParams(ViewGroup.LayoutParams.MatchParent, 300));
                SupportActionBar.Elevation = 0f;

                // Uses the same "#" prefix parsing as LoadContent; a blank key keeps the default
                // backgrounds of the action bar and tab bar.
                if (!string.IsNullOrWhiteSpace(MoodDetailsViewModel.MoodColorKey))
                {
                    Color color = Color.ParseColor("#" + MoodDetailsViewModel.MoodColorKey);

                    SupportActionBar.SetBackgroundDrawable(new ColorDrawable(color));
                    if (tabLayout != null)
                    {
                        tabLayout.Background = new ColorDrawable(color);
                    }
                }
            }

            // After SetCustomView the view's parent can be the Toolbar; zeroing its padding and
            // insets lets the custom view span the full width.
            var toolbar = view.Parent as Toolbar;
            if (toolbar != null)
            {
                toolbar.SetPadding(0, 0, 0, 0);
                toolbar.SetContentInsetsAbsolute(0, 0);
                toolbar.ContentInsetStartWithNavigation = 0;
            }
        }

        private void SetupViewPager()
        {
            // A limit of 2 with three pages keeps every page alive, so LoadContent can fill all
            // three fragments at once.
            viewPager.OffscreenPageLimit = 2;
            var adapter = new ViewPagerAdapter(SupportFragmentManager);
            adapter.AddFragment(tabViews[0], new Java.Lang.String(StringResources.Values["MoodDetailsView.WhatToDoTab.Title"]));
            adapter.AddFragment(tabViews[1], new Java.Lang.String(StringResources.Values["MoodDetailsView.HowToHearItTab.Title"]));
            adapter.AddFragment(tabViews[2], new Java.Lang.String(StringResources.Values["MoodDetailsView.HowToPreventItTab.Title"]));
            viewPager.Adapter = adapter;
        }

        /// <summary>
        /// Holds the fragments and their titles in two parallel lists whose index is the page
        /// position; AddFragment must be called before the adapter is attached.
        /// </summary>
        public class ViewPagerAdapter : MvxCachingFragmentPagerAdapter
        {
            readonly List<Fragment> fragmentList = new List<Fragment>();
            readonly List<Java.Lang.String> fragmentTitleList = new List<Java.Lang.String>();

            /// <summary>
            /// Constructor used when an existing Java instance is wrapped through JNI.
            /// </summary>
            protected ViewPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public ViewPagerAdapter(FragmentManager fragmentManager) : base(fragmentManager)
            {
            }

            public override int Count => fragmentList.Count;

            public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
            {
                // The position must be below Count, since the list is indexed directly.
                return fragmentTitleList[position];
            }

            public void AddFragment(Fragment fragment, Java.Lang.String title)
            {
                fragmentList.Add(fragment);
                fragmentTitleList.Add(title);
            }

            /// <summary>
            /// Returns the same fragment instance for a position every time; the saved state
            /// argument is not used.
            /// </summary>
            public override Fragment GetItem(int position, Fragment.SavedState fragmentSavedState = null)
            {
                return fragmentList[position];
            }
        }
    }
}
