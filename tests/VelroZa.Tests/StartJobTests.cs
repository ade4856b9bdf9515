using Xunit;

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
                Assert.Contains($"{{MoodData={mood}, Score=0", screen);
                Assert.Contains($"\"{mood.ToUpperInvariant()}\"", screen);
            }

            Assert.Contains("#coach_message_textview \"TAP THE MICROPHONE TO START\"", screen);
        }
    }
}
