/*
 * Starts the app through a HostSession, runs a script of commands such as "screen", "list", "back"
 * and "button positive", and checks the text dumps it returns. Screens splits the output into one
 * dump per "screen" command, and Dialogs extracts the dialogs shown in a dump.
 */
using Xunit;
using static VelroZa.Tests.HostSession;

namespace VelroZa.Tests
{
    public class StartJobTests
    {
        [Fact]
        public void OverviewShowsTheFiveBoundBarsAndTheCoachMessage()
        {
            var screen = new HostSession().Start(null, "screen");

            Assert.Contains("activity: PriteBex.Droid.Views.MoodOverviewView", screen);
            foreach (var mood in new[] { "Hungry", "Windy", "Burpy", "Sleepy", "Irritated" })
            {
                // Each of the five bars is bound to its mood data with a score of 0, and shows the
                // mood name in upper case.
                Assert.Contains($"{{MoodData={mood}, Score=0", screen);
                Assert.Contains($"\"{mood.ToUpperInvariant()}\"", screen);
            }

            Assert.Contains("#coach_message_textview \"TAP THE MICROPHONE TO START\"", screen);
        }

        [Fact]
        public void FirstStartAsksLanguageDisclaimerAndHowToUseAndASecondStartSkipsThem()
        {
            var session = new HostSession();
            // Each of the four "screen" commands yields one dump, taken after the language pick,
            // after "back", and after the positive button.
            var screens = Screens(session.Start(null, "screen", "list LanguageSelectionList 0", "screen", "back", "screen", "button positive", "screen"));

            Assert.Equal(4, screens.Length);
            Assert.StartsWith("PriteBex.Droid.Views.LanguageSelectionView", Assert.Single(Dialogs(screens[0])));
            Assert.Contains("TextView \"Disclaimer\"", Assert.Single(Dialogs(screens[1])));
            // Pressing back leaves the disclaimer up; only the positive button moves on to the
            // welcome dialog.
            Assert.Contains("TextView \"Disclaimer\"", Assert.Single(Dialogs(screens[2])));
            Assert.Contains("TextView \"Welcome\"", Assert.Single(Dialogs(screens[3])));
            // The session log must show no exception during the whole first-start flow.
            Assert.DoesNotContain("Exception", session.Log);

            // A second start on the same session opens the overview with no dialogs, because the
            // first-start answers were kept.
            var second = session.Start(null, "screen");
            Assert.Contains("activity: PriteBex.Droid.Views.MoodOverviewView", second);
            Assert.Empty(Dialogs(second));
        }
    }
}
