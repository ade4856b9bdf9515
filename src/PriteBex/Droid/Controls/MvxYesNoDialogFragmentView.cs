/*
 * Two MvvmCross dialog fragments that inflate a bound layout into an AlertDialog. Both call
 * MvxDialogHelper.EnsureBindingContextSet before BindingInflate, stretch the window to full width
 * in OnStart and dismiss the dialog in OnPause. The tutorial dialog shows a single custom layout
 * on a transparent window. The yes/no dialog adds a themed style, a title and two buttons that
 * hand the view model to the approve or decline callbacks from its constructor, and it forwards
 * OnStop to the view model.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using PriteBex.Droid.Helpers;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using VelroZa.Core.ViewModels;
using View = Android.Views.View;

namespace PriteBex.Droid.Controls
{
    /// <summary>
    /// Generic over any BaseTutorialStep, so the ViewModel property below is typed as that step.
    /// </summary>
    public class MvxTutorialDialogFragmentView<TViewModel> : MvxDialogFragment, IMvxFragmentView<TViewModel> where TViewModel : BaseTutorialStep
    {
        private Action<TViewModel> onApprovedAction;
        private AlertDialog dialogView;

        /// <summary>
        /// Hides the base property with a typed view; the getter casts, so a view model of another
        /// type throws InvalidCastException.
        /// </summary>
        public new TViewModel ViewModel
        {
            get => (TViewModel) base.ViewModel;
            set => base.ViewModel = value;
        }
        #region Constructors

        /// <summary>
        /// Parameterless constructor for when Android recreates the fragment; such an instance has
        /// no view model and no callback.
        /// </summary>
        public MvxTutorialDialogFragmentView()
        {
        }

        public MvxTutorialDialogFragmentView(TViewModel viewModel, Action<TViewModel> onApprovedAction)
        {
            ViewModel = viewModel;
            this.onApprovedAction = onApprovedAction;
        }

        #endregion

        public MvxFluentBindingDescriptionSet<IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet()
        {
            return null;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedState)
        {
            // The binding context must exist before BindingInflate binds the layout to ViewModel.
            MvxDialogHelper.EnsureBindingContextSet(this);
            View view = this.BindingInflate(
                Resource.Layout.dialog_single_button_custom_title,
                null);

            int customStyleId = Resource.Style.MyDialogThemeLight;

            var builder = new AlertDialog.Builder(Activity, customStyleId);
          
            builder.SetView(view);

          
            this.dialogView = builder.Create();
            this.dialogView.ShowEvent += this.DialogViewOnShowEvent;

            return this.dialogView;
        }

        private void DialogViewOnShowEvent(object sender, EventArgs eventArgs)
        {
            // Clearing the window background on show leaves only the inflated layout to draw its
            // own background.
            this.dialogView.Window.SetBackgroundDrawableResource(Resource.Color.transparent);
        }

        public override void OnStart()
        {
            base.OnStart();
            // Stretches the dialog to the full width and lets its height follow the content.
            this.dialogView?.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        public override void OnPause()
        {
            // Dismissing on pause closes the dialog whenever the fragment leaves the foreground.
            this.Dialog?.Dismiss();
            base.OnPause();
        }

        private void OnApproved()
        {
            this.onApprovedAction?.Invoke(this.ViewModel);
        }
    }

    public class MvxYesNoDialogFragmentView : MvxDialogFragment, IMvxFragmentView<DialogYesNoViewModelBase>
    {
        private Action<DialogYesNoViewModelBase> onApprovedAction;
        private Action<DialogYesNoViewModelBase> onDeclinedAction;
        private AlertDialog dialogView;

        #region Constructors

        public MvxYesNoDialogFragmentView()
        {
        }

        public MvxYesNoDialogFragmentView(
            DialogYesNoViewModelBase viewModel,
            Action<DialogYesNoViewModelBase> onApprovedAction,
            Action<DialogYesNoViewModelBase> onDeclinedAction)
        {
            ViewModel = viewModel;
            this.onApprovedAction = onApprovedAction;
            this.onDeclinedAction = onDeclinedAction;
        }

        #endregion

        public new DialogYesNoViewModelBase ViewModel
        {
            get => (DialogYesNoViewModelBase) base.ViewModel;
            set => base.ViewModel = value;
        }


        public MvxFluentBindingDescriptionSet<IMvxFragmentView<DialogYesNoViewModelBase>, DialogYesNoViewModelBase> CreateBindingSet()
        {
            return null;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedState)
        {
            MvxDialogHelper.EnsureBindingContextSet(this);
            View view = this.BindingInflate(
                Resource.Layout.dialog_two_button_with_title,
                null);

            // Picks the dark or light dialog style from IsDarkTheme.
            int customStyleId = this.IsDarkTheme()
                ? Resource.Style.MyDialogThemeDark
                : Resource.Style.MyDialogThemeLight;

            var builder = new AlertDialog.Builder(Activity, customStyleId);
            // A null or whitespace title becomes an empty string.
            builder.SetTitle(string.IsNullOrWhiteSpace(this.ViewModel.Title) ? string.Empty : this.ViewModel.Title);
            builder.SetView(view);
            // Each button tap passes the view model to the matching constructor callback, and a
            // null callback does nothing.
            builder.SetNegativeButton(this.ViewModel.DeclineButtonText, (s, a) => { this.OnDeclined(); });
            builder.SetPositiveButton(this.ViewModel.ApproveButtonText, (s, a) => { this.OnApproved(); });

            this.dialogView = builder.Create();
            this.dialogView.ShowEvent += this.DialogViewOnShowEvent;

            return this.dialogView;
        }

        private void DialogViewOnShowEvent(object sender, EventArgs eventArgs)
        {
            // Once shown, the negative button text is recoloured and the window is sized to its
            // content.
            Button button = this.dialogView.GetButton((int) DialogButtonType.Negative);
            button.SetTextColor(new Color(ContextCompat.GetColor(this.dialogView.Context, Resource.Color.blueText)));
            this.dialogView.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        public override void OnStart()
        {
            base.OnStart();
            this.dialogView?.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }

        public override void OnPause()
        {
            this.Dialog?.Dismiss();
            base.OnPause();
        }

        public override void OnStop()
        {
            // Lets the view model react before the base fragment stops.
            this.ViewModel?.OnStop();

            base.OnStop();
        }

        private void OnApproved()
        {
            this.onApprovedAction?.Invoke(this.ViewModel);
        }

        private void OnDeclined()
        {
            this.onDeclinedAction?.Invoke(this.ViewModel);
        }
    }
}
