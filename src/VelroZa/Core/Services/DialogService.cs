/*
 * Opens the app's dialogs and overlays through the picker service, most of them after first
 * awaiting App.EnsurePeripheralsAreInitializedAsync. Most methods build a view model, fill its
 * text from StringResources.Values, log the view with an analytics name, and then hand it to
 * IPickerService. The caller's approve, decline, close or neutral callbacks go to the picker or
 * into the view model's OnStopAction. The service keeps no state of its own beyond the two
 * injected services. Besides showing dialogs, it also logs share events, sets a few user settings
 * flags, and wires the disclaimer's approve button to its confirm command.
 */
using System.Threading.Tasks;

namespace VelroZa.Core.Services
{
    using System;

    using VelroZa.Core.Data;
    using VelroZa.Core.Diagnostics;
    using VelroZa.Core.MoodRecognition;
    using VelroZa.Core.Settings;
    using VelroZa.Core.ViewModels;

    using Xamarin.Essentials;

    /// <summary>
    /// Holds only the injected services, so calls do not depend on each other and can be made in
    /// any order.
    /// </summary>
    internal class DialogService : IDialogService
    {
        /// <summary>
        /// Shows the built view models: ShowMvxDialog for informational and trial dialogs,
        /// ShowYesNoMvxDialog for the yes/no questions, and ShowLanguageDialog for the language
        /// list.
        /// </summary>
        private readonly IPickerService pickerService;
        /// <summary>
        /// Receives a LogDialogView call before most dialogs are handed to the picker, and share
        /// events from the share request callbacks.
        /// </summary>
        private readonly IFirebaseAnalyticsService analyticsService;

        public DialogService(IPickerService pickerService, IFirebaseAnalyticsService analyticsService)
        {
            this.pickerService = pickerService;
            this.analyticsService = analyticsService;
        }

        /// <summary>
        /// Builds the trial overlay text from one base message and an optional prefix, then shows a
        /// two-button dialog, or a three-button dialog when a neutral callback is given.
        /// </summary>
        public async Task OpenTrialMessage(bool hasAppBootMessage, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onNeutralAction, bool trialIsOver)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // With hasAppBootMessage true, IsTrial.AppBootMessage is the base text; otherwise
            // IsTrial.Message is used.
            string message = hasAppBootMessage ? StringResources.Values["IsTrial.AppBootMessage"] : StringResources.Values["IsTrial.Message"];

            // A neutral callback takes precedence over trialIsOver, so when both are set only the
            // reset option prefix is added. For example, with no neutral callback, trialIsOver
            // true and hasAppBootMessage false, the text becomes the WithoutExtension prefix, a
            // newline, then IsTrial.Message.
            if (onNeutralAction != null)
            {
                message = StringResources.Values["IsTrialOverlay.TrialExceededResetOption.Text"] + Environment.NewLine + message;
            }
            else if (trialIsOver)
            {
                message = StringResources.Values["IsTrialOverlay.TrialExceededResetOptionWithoutExtension.Text"] + Environment.NewLine + message;
            }

            var viewModel = new TrialOverlayViewModel(message)
            {
                DeclineButtonText = StringResources.Values["IsTrialOverlay.CloseButton.Text"],
                ApproveButtonText = StringResources.Values["IsTrialOverlay.PurchaseButton.Text"]
            };

            // An ended trial gets colored headers even when no neutral button is offered.
            if (trialIsOver)
            {
                viewModel.UseColoredHeaders = true;
            }

            this.analyticsService.LogDialogView(viewModel, "Trial");
            // The neutral path always forces colored headers and adds the reset trial button,
            // whatever trialIsOver is. These two properties are set after the analytics call.
            if (onNeutralAction != null)
            {
                viewModel.UseColoredHeaders = true;
                viewModel.NeutralButtonText = StringResources.Values["IsTrialOverlay.ResetTrialButton.Text"];
                this.pickerService.ShowMvxDialog(viewModel, onApprovedAction, onDeclinedAction, onNeutralAction);
            }
            else
            {
                this.pickerService.ShowMvxDialog(viewModel, onApprovedAction, onDeclinedAction);
            }
        }

        public async Task OpenAboutMessage()
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // Has no callbacks at all. The dialog gets a close button and CloseIosOutsideTap, so
            // it can be dismissed without pressing approve.
            var viewModel = new AboutViewModel()
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
                CloseIosOutsideTap = true,
                UseCloseButton = true,
                UseScannerPopup = true
            };

            this.analyticsService.LogDialogView(viewModel, "About");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenPurchasedMessage(
            Action<DialogViewModelBase> onApprovedAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            string message = StringResources.Values["PurchaseSucces.Message"];

            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"]
            };

            this.analyticsService.LogDialogView(viewModel, "Purchase");
            // Only the approve button has a callback; the decline side is passed as null.
            this.pickerService.ShowMvxDialog(viewModel, onApprovedAction, null);
        }

        public async Task OpenSupportThankYouMessage(
            Action onVisible)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            string message = StringResources.Values["ThankYouForSupport.Message"];

            // CloseWhenPaused is turned off, and OnVisible runs the caller's action once the
            // overlay reports itself visible.
            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
                CloseWhenPaused = false,
                OnVisible = onVisible
            };

            this.analyticsService.LogDialogView(viewModel, "ThanksForSharing");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenDisclaimerMessage(
            Action onCloseAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // The caller's close action is wrapped in OnStopAction. CloseIosOutsideTap is false
            // here, unlike the About and HowItWorks overlays.
            var viewModel = new DisclaimerViewModel
            {
                ApproveButtonText = StringResources.Values["Disclaimer.StartupWarning.ConfirmButton"],
                OnStopAction = vm =>
                {
                    // A null onCloseAction is allowed and does nothing.
                    onCloseAction?.Invoke();
                },
                CloseIosOutsideTap = false,
            };

            this.analyticsService.LogDialogView(viewModel, "Disclaimer");
            // Approving executes the view model's own ConfirmCommand instead of a caller callback;
            // the caller hears only about the stop through OnStopAction.
            this.pickerService.ShowMvxDialog(viewModel, vm => { viewModel?.ConfirmCommand.Execute(); }, null);
        }

        public async Task OpenHowitWorksMessage()
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            string message = StringResources.Values["HowItWorks.Message"];

            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
                CloseIosOutsideTap = true,
                UseCloseButton = true
            };

            this.analyticsService.LogDialogView(viewModel, "HowitWorks");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenMoodTooltip(Mood mood)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // The repository lookup supplies the icon file name and display name for the image
            // line; the tooltip text comes from a key built from the enum name.
            MoodData moodData = MoodDataRepository.Instance[mood];
            string message = StringResources.Values[$"Mood.{mood}.Tooltip"];

            // The image width is 15 on iOS and 30 on every other platform.
            int width = DeviceInfo.Platform == DevicePlatform.iOS ? 15 : 30;
            // Prepends an image reference in Markdown image form, with the width in its alt text,
            // followed by two blank-line breaks. For a mood named Calm on Android this gives
            // ![w30](<icon> "<name>"), two newlines, then the Mood.Calm.Tooltip text.
            message = $"![w{width}]({moodData.IconSvgFilename} \"{moodData.Name}\") {Environment.NewLine}{Environment.NewLine}{message}";

            var viewModel = new InformationOverlayViewModel(message)
            {
                IsTooltip = true,
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"]
            };

            // Each mood gets its own analytics name, for example Tooltip-Calm.
            this.analyticsService.LogDialogView(viewModel, $"Tooltip-{mood}");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenHowToUseThisAppMessage(Action onCloseAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            string message = StringResources.Values["HowToUse.Message"];

            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
                OnStopAction = vm =>
                {
                    onCloseAction?.Invoke();
                },
                UseCloseButton = true
            };

            // The shown flag is written on a new UserSettings instance as soon as the dialog is
            // requested, before the user has closed it.
            var userSettings = new UserSettings();
            userSettings.IsHowToUseTheAppShown = true;

            this.analyticsService.LogDialogView(viewModel, "HowToUseThis");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenHowToUseThisAppMessageAtFirstBoot(Action onCloseAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            string message = StringResources.Values["HowToUseFirstBoot.Message"];

            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
                OnStopAction = vm =>
                {
                    onCloseAction?.Invoke();
                }
            };

            // Same flag as the regular how-to-use dialog, so either variant marks the guide as
            // shown. This variant has no close button.
            var userSettings = new UserSettings();
            userSettings.IsHowToUseTheAppShown = true;

            this.analyticsService.LogDialogView(viewModel, "HowToUseThisFirstBoot");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenFinalNotesMessage()
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            string message = StringResources.Values["FinalNotes.Message"];

            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
            };

            // IsFinalNotesShown is set when the dialog is requested, not when it is confirmed.
            var userSettings = new UserSettings();
            userSettings.IsFinalNotesShown = true;

            this.analyticsService.LogDialogView(viewModel, "FinalNotesAfterPurchase");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenDoYouLikeQuestion(Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onCloseAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // The "do not ask again" checkbox and the close callback through OnStopAction are what
            // set this question and the rate request apart from the feedback and stop-tour
            // questions.
            var viewModel = new DialogYesNoViewModelBase
            {
                Message = StringResources.Values["RateRequest.DoYouLike.Message"],
                ApproveButtonText = StringResources.Values["RateRequest.DoYouLike.Postive"],
                DeclineButtonText = StringResources.Values["RateRequest.DoYouLike.Negative"],
                CheckBoxText = StringResources.Values["Request.DoNotAskAgain"],
                OnStopAction = onCloseAction
            };

            this.analyticsService.LogDialogView(viewModel, "DoYouLike");
            this.pickerService.ShowYesNoMvxDialog(viewModel, onApprovedAction, onDeclinedAction);
        }

        public async Task OpenFeedbackRequest(Action<DialogViewModelBase> onApprovedAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            var viewModel = new DialogYesNoViewModelBase
            {
                Message = StringResources.Values["RateRequest.Feedback.Message"],
                ApproveButtonText = StringResources.Values["RateRequest.Feedback.Postive"],
                DeclineButtonText = StringResources.Values["RateRequest.Feedback.Negative"]
            };

            this.analyticsService.LogDialogView(viewModel, "FeedbackRequest");
            // Only approval is reported to the caller; declining has no callback.
            this.pickerService.ShowYesNoMvxDialog(viewModel, onApprovedAction, null);
        }

        public async Task OpenRateRequest(Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onCloseAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            var viewModel = new DialogYesNoViewModelBase
            {
                Message = StringResources.Values["RateRequest.RateUs.Message"],
                ApproveButtonText = StringResources.Values["RateRequest.RateUs.Postive"],
                DeclineButtonText = StringResources.Values["RateRequest.RateUs.Negative"],
                CheckBoxText = StringResources.Values["Request.DoNotAskAgain"],
                OnStopAction = onCloseAction
            };

            this.analyticsService.LogDialogView(viewModel, "RateRequest");
            this.pickerService.ShowYesNoMvxDialog(viewModel, onApprovedAction, onDeclinedAction);
        }

        public async Task OpenStopTourWarning(Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // No checkbox or close callback here; the caller learns the result only through
            // approve or decline.
            var viewModel = new DialogYesNoViewModelBase
            {
                Message = StringResources.Values["OpenStopTourWarning.Message"],
                ApproveButtonText = StringResources.Values["OpenStopTourWarning.Postive"],
                DeclineButtonText = StringResources.Values["OpenStopTourWarning.Negative"]
            };

            this.analyticsService.LogDialogView(viewModel, "StopTourWarning");
            this.pickerService.ShowYesNoMvxDialog(viewModel, onApprovedAction, onDeclinedAction);
        }

        public async Task OpenFirstTryMessage(Action<DialogViewModelBase> onCloseAction)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            string message = StringResources.Values["FirstTry.Message"];

            // The caller's callback is stored as OnStopAction, while the picker gets no approve or
            // decline callbacks.
            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
                OnStopAction = onCloseAction
            };

            this.analyticsService.LogDialogView(viewModel, "FirstTry");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenShareRequest()
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // The sharing flag is set before the dialog is shown, so it stays set even if the user
            // declines.
            CurrentAppInstanceSettings.Instance.HasRequestedSharing = true;

            var viewModel = new DialogShareViewModel()
            {
                Message = StringResources.Values["ShareUs.Request"],
                DeclineButtonText = StringResources.Values["ShareUs.Request.NegativeButton"]
            };

            this.analyticsService.LogDialogView(viewModel, "ShareRequest");
            // A share event is logged when the request is opened. One of the two callbacks below
            // logs a second event for the user's choice.
            this.analyticsService.LogShareEvent("user share requested");

            // Only on iOS does the dialog get an approve button text, and approving also runs
            // OpenShareOtherWayCommand. On other platforms approving just logs.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                viewModel.ApproveButtonText = StringResources.Values["RateRequest.Feedback.Postive"];
                this.pickerService.ShowMvxDialog(viewModel, vm =>
                {
                    this.analyticsService.LogShareEvent("shares after request");
                    viewModel.OpenShareOtherWayCommand.Execute();
                }, vm =>
                {
                    this.analyticsService.LogShareEvent("not shares after request");
                });
            }
            else
            {
                this.pickerService.ShowMvxDialog(viewModel, vm =>
                {
                    this.analyticsService.LogShareEvent("shares after request");
                }, vm =>
                {
                    this.analyticsService.LogShareEvent("not shares after request");
                });
            }
        }

        public async Task OpenShareOptions()
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            var viewModel = new DialogShareViewModel()
            {
                Message = StringResources.Values["ShareUs.OptionsTitle"],
                DeclineButtonText = StringResources.Values["NegativeConfirmButton"]
            };

            this.analyticsService.LogDialogView(viewModel, "Share");

            // On iOS no dialog is shown: the share command is awaited directly, although the view
            // was already logged above.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                await viewModel.OpenShareOtherWayCommand.ExecuteAsync(null);
            }
            else
            {
                this.pickerService.ShowMvxDialog(viewModel, null, null);
            }
        }

        /// <summary>
        /// This method does not wait for EnsurePeripheralsAreInitializedAsync, and it logs a null
        /// view model.
        /// </summary>
        public async Task OpenLanguageOptions(Action onCloseAction)
        {
            this.analyticsService.LogDialogView(null, "Language");

            this.pickerService.ShowLanguageDialog(onCloseAction);

            // The awaited completed task lets the method keep its async signature while finishing
            // synchronously.
            await Task.CompletedTask;
        }

        public async Task OpenNotImplemented()
        {
            // Shows a fixed English message and does not log an analytics view.
            await App.EnsurePeripheralsAreInitializedAsync();

            var viewModel = new DialogShareViewModel()
            {
                Message = "Not implemented yet"
            };

            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }

        public async Task OpenAppendix(string scrollLocation)
        {
            await App.EnsurePeripheralsAreInitializedAsync();

            // The appendix title and body are joined by one newline. ScrollLocation passes the
            // caller's target position to the overlay.
            string message = StringResources.Values["Appendix.Title"] + Environment.NewLine;
            message += StringResources.Values["Appendix.Message"];

            var viewModel = new InformationOverlayViewModel(message)
            {
                ApproveButtonText = StringResources.Values["NeutralConfirmButton"],
                IsAppendix = true,
                RemoveRightPadding = true,
                UseCloseButton = true,
                CloseIosOutsideTap = true,
                ScrollLocation = scrollLocation
            };

            this.analyticsService.LogDialogView(viewModel, "Appendix");
            this.pickerService.ShowMvxDialog(viewModel, null, null);
        }
    }
}
