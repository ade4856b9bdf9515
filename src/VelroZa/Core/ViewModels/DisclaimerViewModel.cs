/*
 * Shows the disclaimer text from string resources and tracks its confirmation in user settings.
 * NeedsToBeConfirmed is taken from the stored flag once, at construction. ConfirmCommand stores
 * the confirmation. OnStop reopens the disclaimer until it has been confirmed, and only then runs
 * the usual stop callback.
 */
using VelroZa.Core.Data;
using VelroZa.Core.Settings;
using MvvmCross.Commands;
using MvvmCross;
using VelroZa.Core.Services;

namespace VelroZa.Core.ViewModels
{
    internal class DisclaimerViewModel : DialogMarkdownViewModelBase
    {
        private UserSettings userSettings;
        private bool needsToBeConfirmed;

        public bool NeedsToBeConfirmed
        {
            get { return needsToBeConfirmed; }
            set
            {
                if (needsToBeConfirmed == value) return;
                needsToBeConfirmed = value;
                RaisePropertyChanged(() => NeedsToBeConfirmed);
            }
        }

        public MvxCommand ConfirmCommand => new MvxCommand(Confirm);

        public DisclaimerViewModel() : base(GetMarkdown())
        {
            userSettings = new UserSettings();
            // Read once here; Confirm updates the stored flag but not this property.
            NeedsToBeConfirmed = !userSettings.IsDisclaimerConfirmed;
        }

        public override void OnStop()
        {
            // Read from the settings at stop time rather than from NeedsToBeConfirmed, which is
            // fixed at construction.
            if (!userSettings.IsDisclaimerConfirmed)
            {
                var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
                // The reopened dialog takes over this one's close callback, so it runs once.
                dialogService.OpenDisclaimerMessage(() => OnStopAction?.Invoke(this));
                return;
            }
            base.OnStop();
        }

        private void Confirm()
        {
            userSettings.IsDisclaimerConfirmed = true;
        }

        private static string GetMarkdown()
        {
            return StringResources.Values["Disclaimer.Message"];
        }
    }
}
