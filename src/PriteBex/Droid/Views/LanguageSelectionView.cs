/*
 * Dialog fragment that shows a list of languages from LanguageSelectionViewModel in a transparent
 * full-screen alert dialog. Tapping an item runs the view model's SetLanguageCommand with that
 * option and closes the dialog; pausing also closes it. When the fragment stops, the view model's
 * language check runs and the close callback passed to the constructor is invoked.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using PriteBex.Droid.Helpers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace PriteBex.Droid.Views
{
    public class LanguageSelectionView : MvxDialogFragment, IMvxFragmentView<VelroZa.Core.ViewModels.LanguageSelectionViewModel>
    {
        private AlertDialog dialogView;
        /// <summary>
        /// Cleared after it runs in OnStop, so the callback fires at most once per instance.
        /// </summary>
        private Action onCloseAction;

        public new VelroZa.Core.ViewModels.LanguageSelectionViewModel ViewModel { get; set; }

        public LanguageSelectionView(Action onCloseAction)
            : base()
        {
            this.onCloseAction = onCloseAction;
        }

        public MvxFluentBindingDescriptionSet<IMvxFragmentView<VelroZa.Core.ViewModels.LanguageSelectionViewModel>, VelroZa.Core.ViewModels.LanguageSelectionViewModel> CreateBindingSet()
        {
            return null;
        }

        public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedState)
        {
            // The view model and binding context must exist before BindingInflate, which binds the
            // inflated layout to them.
            MvxDialogHelper.EnsureViewModelSet<VelroZa.Core.ViewModels.LanguageSelectionViewModel>(this);
            MvxDialogHelper.EnsureBindingContextSet(this);
            var view = this.BindingInflate(Resource.Layout.element_language_selection, null);

            dialogView = new AlertDialog.Builder(this.Activity, Resource.Style.FullscreenTransparentDialog)
                .SetView(view)
                .Create();
            // The background is set in the show handler, once the dialog's window is in place.
            dialogView.ShowEvent += DialogViewOnShowEvent;

            var listView = view.FindViewById<ListView>(Resource.Id.LanguageSelectionList);
            listView.ItemClick += LanguageSelectionListViewOnItemClick;

            return dialogView;
        }

        private async void LanguageSelectionListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The tapped option is read from the adapter at the clicked position. The command runs
            // only if the view model is set and that item is a LanguageOption, but the dialog is
            // dismissed either way, after the command finishes.
            if (ViewModel != null
                && sender is MvxListView listView
                && listView.Adapter?.GetRawItem(e.Position) is VelroZa.Core.ViewModels.LanguageOption selectedlanguage)
            {
                await ViewModel.SetLanguageCommand.ExecuteAsync(selectedlanguage);
            }

            this.Dismiss();
        }

        private void DialogViewOnShowEvent(object sender, EventArgs eventArgs)
        {
            dialogView?.Window?.SetBackgroundDrawableResource(Resource.Color.transparent);
        }

        public override void OnPause()
        {
            base.OnPause();
            this.Dialog?.Dismiss();
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel.EnsureLanguageIsAskedWhenDeviceLanguageWasAvailable();
            onCloseAction?.Invoke();
            onCloseAction = null;
        }
    }
}
