/*
 * Drives the app through scripted user steps such as tap, wait, back, button and screen, then
 * checks the text dumps taken at each screen step, the session log and the stored preferences. The
 * rule tests skip the screens: they set answers and recorders in TestApp, run view model commands
 * and the tour service directly, and check which navigations and requests were made.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.Services;
using VelroZa.Core.ViewModels;
using VelroZa.Services;
using Xunit;
using static VelroZa.Tests.HostSession;

namespace VelroZa.Tests
{
    /// <summary>
    /// The mood details screen, the mood tooltips and the guided tour, used from the overview as a
    /// user would.
    /// </summary>
    public class DetailsJobTests
    {
        /// <summary>
        /// A fresh install has to get through these before reaching the overview: pick the first
        /// language, then confirm two dialogs. Sessions from HostSession.Answered start past these
        /// dialogs, so only the new HostSession() runs add them.
        /// </summary>
        private static readonly string[] FirstStartDialogs = { "list LanguageSelectionList 0", "wait 300", "button positive", "wait 300", "button positive", "wait 800" };

        [Fact]
        public void HungryBarOpensItsThreeTabsOfAdviceWithZoomSoundsAndTheRatingCheck()
        {
            // The extra entry is a JSON fragment that opens with a comma. With it and Purchased
            // set, screens[2] is expected to show the rating question.
            var session = HostSession.Answered(",\"AppAsPurchasedStartCounter\":\"2\"");
            session.Purchased = true;

            // The four screen steps give, in order: details opened, enlarged image shown, image
            // closed and tab 1 selected, and the overview after two backs.
            var screens = Screens(session.Start(null, "tap hungry_layout/touchView", "wait 1500", "screen",
                "tap touchHighlightImageButton", "wait 500", "screen", "tap moodDetailsImage", "wait 500", "tap play_button_layout",
                "list tablayout 1", "wait 1000", "screen", "back", "back", "wait 500", "screen"));

            Assert.StartsWith("PriteBex.Droid.Views.MoodDetailsView", screens[0]);
            Assert.Contains("custom background=#FFE2F8C6", screens[0]);
            Assert.Contains("TextView #title \"HUNGRY\"", screens[0]);
            foreach (var text in new[] { "WHAT TO DO", "HOW TO HEAR IT", "HOW TO PREVENT IT", "Feeding is the quickest way", "Offer a feed", "\"neh\" sound", "Feed your baby before the hunger gets strong" })
            {
                Assert.Contains(text, screens[0]);
            }

            // Counts occurrences by splitting: a dump holding PlayButtonView four times splits
            // into five pieces, and 5 - 1 gives 4.
            Assert.Equal(4, screens[0].Split("PlayButtonView").Length - 1);
            Assert.Contains("ImageView #moodDetailsImage (gone)", screens[0]);
            // The trailing newline matches only a visible image, since a hidden one carries the
            // (gone) suffix on the same line.
            Assert.Contains("ImageView #moodDetailsImage\n", screens[1]);
            Assert.Contains("Play mp3Files/hungry1.mp3", session.Log);
            Assert.DoesNotContain("ImageView #moodDetailsImage\n", screens[2]);
            Assert.Contains("TabLayout #tablayout selected=1", screens[2]);
            Assert.Contains("\"Do you like the app?\"", screens[2]);
            Assert.StartsWith("PriteBex.Droid.Views.MoodOverviewView (resumed)", screens[3]);
            Assert.DoesNotContain("dialog:", screens[3]);
            Assert.DoesNotContain("Exception", session.Log);
        }

        [Fact]
        public void InTrialOnlyTheTrialMoodOpensAndTheOthersShowTheTrialDialog()
        {
            // The trial's day is over, so the microphone and with it the tooltips are locked.
            var session = HostSession.Answered($",\"FirstStartupUtcTimeInTicks\":\"{DateTime.UtcNow.AddDays(-2).Ticks}\"");

            // The tooltip tap comes first to show that it opens nothing: screens[0] holds exactly
            // one dialog, the trial one from Hungry. Once that dialog is closed, Windy still opens
            // its details.
            var screens = Screens(session.Start(null, "tap sleep_layout/toolTipButton", "wait 300", "tap hungry_layout/touchView", "wait 500", "screen",
                "button negative", "tap windy_layout/touchView", "wait 1500", "screen"));

            Assert.StartsWith("PriteBex.Droid.Views.MoodOverviewView", screens[0]);
            Assert.Single(Dialogs(screens[0]));
            Assert.Contains("TextView \"Trial version\"", screens[0]);
            Assert.StartsWith("PriteBex.Droid.Views.MoodDetailsView", screens[1]);
            Assert.Contains("TextView #title \"WINDY\"", screens[1]);
        }

        [Fact]
        public void TooltipButtonOpensTheMoodsTooltipWithItsIcon()
        {
            var session = HostSession.Answered();

            var screens = Screens(session.Start(null, "tap sleep_layout/toolTipButton", "wait 500", "screen", "button positive", "wait 300", "screen"));

            // Asserts only on the dump from the dialog onward, so the same texts on the overview
            // behind it cannot satisfy them.
            var dialog = screens[0].Substring(screens[0].IndexOf("dialog: PriteBex.Droid.Controls.MvxDialogFragmentView"));
            foreach (var text in new[] { "TextView \"Sleepy\"", "ImageView #ImageView", "\"Your baby may be sleepy.\"", "Button #android:id/button1 \"OK\"" })
            {
                Assert.Contains(text, dialog);
            }

            Assert.DoesNotContain("dialog:", screens[1]);
            Assert.DoesNotContain("Exception", session.Log);
        }

        [Fact]
        public void TourLeadsOverTheBarsTheDetailsTabsAndTheMicrophoneToItsEnd()
        {
            var session = new HostSession();

            // The tap counts set the steps checked below: two taps move the tour onto the details
            // screen, three more bring it back to the microphone, and one more ends it.
            var screens = Screens(session.Start(null, FirstStartDialogs.Concat(new[] { "screen",
                "tap AppShowcaseView", "wait 300", "tap AppShowcaseView", "wait 1500", "screen",
                "tap AppShowcaseView", "wait 300", "tap AppShowcaseView", "wait 300", "tap AppShowcaseView", "wait 1500", "screen",
                "tap AppShowcaseView", "wait 300", "screen" }).ToArray()));

            Assert.Contains("AppShowcaseView\n      TextView \"This short tour shows how the app works.", screens[0]);
            Assert.StartsWith("PriteBex.Droid.Views.MoodDetailsView", screens[1]);
            Assert.Contains("TextView \"This tab gives tips to calm your baby.\"", screens[1]);
            Assert.StartsWith("PriteBex.Droid.Views.MoodOverviewView", screens[2]);
            Assert.Contains("TextView \"Tap the microphone and hold the phone near your crying baby.\"", screens[2]);
            Assert.DoesNotContain("AppShowcaseView", screens[3]);
            // The stub's Preferences.Set for a bool stores its invariant ToString, so a finished
            // tour reads back as the string True.
            Assert.Equal("True", session.Preferences()["IsTourCompleted"]);
        }

        [Fact]
        public void BackDuringTheTourAsksAndQuittingEndsIt()
        {
            var session = new HostSession();

            // Back is pressed on the tour's details step. A positive answer keeps the tour where
            // it was, while the second back, answered negative, quits it and still marks it
            // completed.
            var screens = Screens(session.Start(null, FirstStartDialogs.Concat(new[] {
                "tap AppShowcaseView", "wait 300", "tap AppShowcaseView", "wait 1500",
                "back", "wait 300", "screen", "button positive", "wait 300", "screen",
                "back", "wait 300", "button negative", "wait 1000", "screen" }).ToArray()));

            Assert.Contains("TextView #dialog_message \"Do you want to go on with the tour?\"", screens[0]);
            Assert.StartsWith("PriteBex.Droid.Views.MoodDetailsView", screens[1]);
            Assert.Contains("AppShowcaseView", screens[1]);
            Assert.DoesNotContain("dialog:", screens[1]);
            Assert.StartsWith("PriteBex.Droid.Views.MoodOverviewView (resumed)", screens[2]);
            Assert.DoesNotContain("AppShowcaseView", screens[2]);
            Assert.DoesNotContain("dialog:", screens[2]);
            Assert.Equal("True", session.Preferences()["IsTourCompleted"]);
        }
    }

    /// <summary>
    /// The rules the details and tour jobs rest on: which mood a tap opens in trial, the rating
    /// check of the details screen, and the tour's steps.
    /// </summary>
    public class DetailsRuleTests
    {
        public DetailsRuleTests()
        {
            // xUnit builds a new instance for each test, so this reset runs before every test in
            // the class.
            TestApp.Reset();
        }

        [Fact]
        public async Task InTrialOnlyTheTrialMoodOpensOnceTheTourIsDoneAndDetailsAskNoRating()
        {
            var purchase = TestApp.Get<IPurchaseService>();
            // Registered services come back with a Calls list checked below. The purchase service
            // answers IsTrial through get_IsTrial, the name of that property's getter.
            var trial = TestApp.Register<ITrialService>();
            var navigation = TestApp.Register<IMvxNavigationService>();
            var requests = TestApp.Register<IUserRequestService>();
            // The tour is resolved from the container rather than registered, so marking it
            // changes what the overview's command decides.
            var tour = MvvmCross.Mvx.IoCProvider.Resolve<ITourService>();
            purchase.Answers["get_IsTrial"] = true;
            tour.MarkTourAsUnCompleted();
            var overview = new MoodOverviewViewModel();

            // During the tour Hungry navigates even in trial. After the tour, Hungry opens the
            // trial dialog and Windy navigates, and out of trial Hungry navigates again. That
            // gives Hungry, Windy, Hungry and one trial dialog.
            overview.OpenDetailCommand.Execute("Hungry");
            tour.MarkTourAsCompleted();
            overview.OpenDetailCommand.Execute("Hungry");
            overview.OpenDetailCommand.Execute("Windy");
            purchase.Answers["get_IsTrial"] = false;
            overview.OpenDetailCommand.Execute("Hungry");

            Assert.Equal(new[] { "Hungry", "Windy", "Hungry" }, navigation.Calls.Where(c => c.Name == "Navigate").Select(c => (string)c.Args[0]));
            Assert.Single(trial.Calls, c => c.Name == "OpenTrialDialog");

            purchase.Answers["get_IsTrial"] = true;
            var details = new MoodDetailsViewModel();
            // In trial the details are prepared as Windy whatever mood is asked for, and no rating
            // request follows.
            details.Prepare("Hungry");
            Assert.Equal(Mood.Windy, details.Mood);
            await details.CheckRequestsCommand.ExecuteAsync();
            Assert.Empty(requests.Calls);

            purchase.Answers["get_IsTrial"] = false;
            details = new MoodDetailsViewModel();
            details.Prepare("Hungry");
            Assert.Equal(Mood.Hungry, details.Mood);
            await details.CheckRequestsCommand.ExecuteAsync();
            Assert.Contains(requests.Calls, c => c.Name == "ShouldAppAskRatingRequest");
        }

        [Fact]
        public void TourStepsCountUpUntilTheTourIsDone()
        {
            var tour = new TourService();
            // Marking a new TourService uncompleted first means the two increments below read back
            // as step 2.
            tour.MarkTourAsUnCompleted();

            tour.IncrementTourStep();
            tour.IncrementTourStep();
            Assert.Equal(2, tour.GetTourStep());
            Assert.False(tour.IsTourCompleted());

            tour.MarkTourAsCompleted();
            tour.IncrementTourStep();
            // A completed tour reports step 255, and the increment made after completion leaves it
            // there.
            Assert.Equal(255, tour.GetTourStep());
            Assert.True(tour.IsTourCompleted());
        }
    }
}
