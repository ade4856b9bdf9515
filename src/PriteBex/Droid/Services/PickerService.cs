/*
 * Shows dialogs as fragments on the app's topmost activity. Each method first looks up the top
 * activity. If there is none, it logs a warning and returns, and none of the given callbacks is
 * invoked. Otherwise it builds the matching dialog fragment, passes the view model and callbacks
 * to it, and shows it through the activity's support fragment manager.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using PriteBex.Droid.Controls;
using PriteBex.Droid.Views;
using VelroZa.Core.Services;
using VelroZa.Core.ViewModels;
using Microsoft.Extensions.Logging;
using System;

namespace PriteBex.Droid.Services
{
    public class PickerService : IPickerService
    {        
        public void ShowMvxDialog(DialogViewModelBase viewmodel, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction)
        {
            AppCompatActivity activity = AndroidApp.GetTopActivity();
            if (activity == null)
            {
                this.Logger().LogWarning($"Could not find Activity for vm '{viewmodel?.GetType()}'");
                return;
            }
                        
            // The approve and decline callbacks go to the fragment, which decides when to invoke
            // them.
            MvxDialogFragmentView dialog = new MvxDialogFragmentView(viewmodel, onApprovedAction, onDeclinedAction);
            // The fragment tag is the view model's type name. This call needs a non-null view
            // model, even though the warning above accepts null.
            dialog.Show(activity.SupportFragmentManager, viewmodel.GetType().Name);
        }

        public void ShowMvxDialog(DialogViewModelBase viewmodel, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction, Action<DialogViewModelBase> onNeutralAction)
        {
            AppCompatActivity activity = AndroidApp.GetTopActivity();
            if (activity == null)
            {
                this.Logger().LogWarning($"Could not find Activity for vm '{viewmodel?.GetType()}'");
                return;
            }
                        
            // Same as the three-callback overload, with an extra callback for the neutral action.
            MvxDialogFragmentView dialog = new MvxDialogFragmentView(viewmodel, onApprovedAction, onDeclinedAction, onNeutralAction);
            dialog.Show(activity.SupportFragmentManager, viewmodel.GetType().Name);
        }

        public void ShowYesNoMvxDialog(DialogYesNoViewModelBase viewmodel, Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction)
        {
            AppCompatActivity activity = AndroidApp.GetTopActivity();
            if (activity == null)
            {
                this.Logger().LogWarning($"Could not find Activity for vm '{viewmodel?.GetType()}'");
                return;
            }
                        
            // Yes/no view models get their own fragment type, but the callbacks still take the
            // base dialog view model.
            MvxYesNoDialogFragmentView dialog = new MvxYesNoDialogFragmentView(viewmodel, onApprovedAction, onDeclinedAction);
            dialog.Show(activity.SupportFragmentManager, viewmodel.GetType().Name);
        }

        public void ShowLanguageDialog(Action onCloseAction)
        {
            AppCompatActivity activity = AndroidApp.GetTopActivity();
            if (activity == null)
            {
                this.Logger().LogWarning("Could not find Activity for Language dialog");
                return;
            }

            LanguageSelectionView dialog = new LanguageSelectionView(onCloseAction);
            // The language dialog has no view model, so its tag is the dialog's own type name.
            dialog.Show(activity.SupportFragmentManager, dialog.GetType().Name);
        }
    }
}
