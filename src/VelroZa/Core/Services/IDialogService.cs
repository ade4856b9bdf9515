/*
 * Opens the app's dialogs asynchronously: trial, purchase, disclaimer, onboarding, language,
 * rating, feedback, sharing, tooltip and appendix screens. Callbacks typed
 * Action<DialogViewModelBase> receive the dialog's view model when the user approves, declines,
 * picks the neutral choice or closes; plain Action callbacks take no arguments. Trial messages
 * also carry whether a boot message is shown and whether the trial is over.
 */
using System;
using System.Threading.Tasks;
using VelroZa.Core.MoodRecognition;
using VelroZa.Core.ViewModels;

namespace VelroZa.Core.Services
{
    public interface IDialogService
    {
        Task OpenTrialMessage(bool hasAppBootMessage, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onNeutralAction, bool trialIsOver);
        Task OpenAboutMessage();
        Task OpenPurchasedMessage(Action<DialogViewModelBase> onApprovedAction);
        Task OpenDisclaimerMessage(Action onCloseAction);
        Task OpenFirstTryMessage(Action<DialogViewModelBase> onCloseAction);
        Task OpenHowitWorksMessage();
        Task OpenHowToUseThisAppMessage(Action onCloseAction);
        Task OpenLanguageOptions(Action onCloseAction);
        Task OpenHowToUseThisAppMessageAtFirstBoot(Action onCloseAction);
        Task OpenFinalNotesMessage();
        Task OpenDoYouLikeQuestion(Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onCloseAction);
        Task OpenFeedbackRequest(Action<DialogViewModelBase> onApprovedAction);
        Task OpenRateRequest(Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onCloseAction);
        Task OpenStopTourWarning(Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction);
        Task OpenShareRequest();
        Task OpenShareOptions();
        Task OpenSupportThankYouMessage(Action onVisible);
        Task OpenNotImplemented();
        Task OpenMoodTooltip(Mood mood);
        /// <summary>
        /// scrollLocation names where in the appendix to scroll to.
        /// </summary>
        Task OpenAppendix(string scrollLocation);
    }
}
