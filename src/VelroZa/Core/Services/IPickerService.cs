/*
 * Shows MvvmCross dialogs for a view model and routes the approve, decline and optional neutral
 * outcomes to callbacks that receive that view model; a separate call shows the language dialog.
 */
using System;
using VelroZa.Core.ViewModels;

namespace VelroZa.Core.Services
{
    public interface IPickerService
    {
        void ShowMvxDialog(DialogViewModelBase viewmodel, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction);
        void ShowYesNoMvxDialog(DialogYesNoViewModelBase viewmodel, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction);
        void ShowMvxDialog(DialogViewModelBase viewmodel, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onNeutralAction);
        void ShowLanguageDialog(Action onCloseAction);
    }
}
