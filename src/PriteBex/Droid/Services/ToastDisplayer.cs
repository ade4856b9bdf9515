/*
 * Shows user messages from any thread by posting to the UI thread: short toasts through the stored
 * context, or a modal dialog on the current top activity.
 */
using Android.Content;
using Android.Widget;
using PriteBex.Droid.Controls;
using VelroZa.Core.Common;
using VelroZa.Core.Data;
using VelroZa.Core.Services;
using VelroZa.Core.ViewModels;
using VelroZa.Services;
using Microsoft.Extensions.Logging;

namespace PriteBex.Droid.Services
{
    public class ToastDisplayer : IToastDisplayer
    {
        private readonly Context context;

        public ToastDisplayer(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// The title argument is not displayed; only the message is shown, with long duration.
        /// </summary>
        public void ShowToast(string title, string message)
        {
            UiDispatcher.BeginInvokeOnUiThread(() =>
                Toast.MakeText(this.context, message, ToastLength.Long).Show());
        }

        /// <summary>
        /// The dialog needs the current top activity's fragment manager. When no activity is found,
        /// a warning is logged and nothing is shown.
        /// </summary>
        public void ShowDialog(string message, bool isWarning)
        {
            UiDispatcher.BeginInvokeOnUiThread(() =>
            {
                var topActivity = AndroidApp.GetTopActivity();

                if (topActivity == null)
                {
                    this.Logger().LogWarning("Could not find Activity for toast message");
                    return;
                }

                // The approve button uses the localized positive-confirm text. isWarning chooses
                // the warning style, otherwise the neutral style is used.
                var viewModel = new DialogViewModelBase
                {
                    Message = message,
                    ApproveButtonText = StringResources.Values["PositiveConfirmButton"],
                    NotificationStyle = isWarning == true
                        ? DialogNotificationStyle.Warning
                        : DialogNotificationStyle.Neutral
                };
                var dialogFragment = new MvxDialogFragmentView(viewModel,
                    null,
                    null);

                // The fragment tag is the view model's type name.
                dialogFragment.Show(topActivity.SupportFragmentManager, viewModel.GetType().Name);

            });
        }
    }
}
