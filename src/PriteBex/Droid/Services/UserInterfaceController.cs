/*
 * Resets the UI by restarting the top activity when it is a MoodOverviewView; with any other top
 * activity, or none, the call does nothing.
 */
using AndroidX.AppCompat.App;
using PriteBex.Droid.Views;
using VelroZa.Core.Services;

namespace PriteBex.Droid.Services
{
    public class UserInterfaceController : IUserInterfaceController
    {
        public void ResetUserInterface()
        {
            var activity = AndroidApp.GetTopActivity();

            if (activity is MoodOverviewView moodOverviewView)
            {
                moodOverviewView.RestartActivity();
            }
        }
    }
}
