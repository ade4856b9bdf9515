/*
 * Hosts an MvvmCross dialog view model in an AndroidX alert dialog. OnCreateDialog either renders
 * the view model's markdown into a shared layout or inflates a layout found by the view model's
 * type name. It then builds the dialog with decline, approve and optional neutral buttons, which
 * forward the view model to the callbacks given to the constructor. The chosen layout name is
 * saved with the instance state and reused when the type-derived name finds no layout after
 * recreation. Any path that cannot build content returns an empty dialog that OnStart dismisses.
 */
using System;
using Android;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using PriteBex.Droid.Helpers;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using System.Linq;
using System.Timers;
using VelroZa.Core.Common;
using VelroZa.Core.Services;
using VelroZa.Core.ViewModels;
using Microsoft.Extensions.Logging;
using Xamarin.MarkdownParser.Android;
using Xamarin.MarkdownParser.Core;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using Android.Graphics;
using Android.Text;
using Xamarin.Essentials;
using Android.Webkit;
using Android.Media;
using RelativeLayout = Android.Widget.RelativeLayout;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Android.Content;
using AndroidX.Core.Content;

namespace PriteBex.Droid.Controls
{
    /// <summary>
    /// Dialog fragment view.
    /// </summary>
    [Register(nameof(MvxDialogFragmentView))]
    public class MvxDialogFragmentView : MvxDialogFragment, IMvxFragmentView<DialogViewModelBase>, IMvxBindingContextOwner
    {
        /// <summary>
        /// Callbacks run by the button handlers with the current view model; the parameterless and
        /// JNI constructors leave all three null, so the buttons then invoke nothing.
        /// </summary>
        private Action<DialogViewModelBase> onApprovedAction;
        private Action<DialogViewModelBase> onDeclinedAction;
        private Action<DialogViewModelBase> onNeutralAction;
        /// <summary>
        /// The dialog built by OnCreateDialog; the show handler and OnStart read it, and it stays
        /// null on the empty-dialog paths.
        /// </summary>
        private AlertDialog dialogView;
        /// <summary>
        /// Set by CreateDismissableEmptyDialog so that OnStart dismisses the fragment as soon as it
        /// starts.
        /// </summary>
        private bool mustBeDismissed;
        /// <summary>
        /// Layout name used for the current dialog, written to the saved state by
        /// OnSaveInstanceState.
        /// </summary>
        private string usedViewName;
        /// <summary>
        /// Layout name read back from the saved state, tried only when the type-derived name finds
        /// no layout.
        /// </summary>
        private string restoredViewName;

        private const string CachedViewNameSaveKey = "cachedViewNameKey";

        /// <summary>
        /// Time of the first tap in the current tap series; the default value makes the first tap
        /// always start a new series.
        /// </summary>
        private DateTime _firstTap;
        private int _tapCount;
        /// <summary>
        /// Taps needed within one series, each tap falling within TIME_TRESHOLD milliseconds of the
        /// series' first tap, to open the QR scanner.
        /// </summary>
        private const int TAP_COUNT_TRESHOLD = 5;
        private const int TIME_TRESHOLD = 1000;

        /// <summary>
        /// The view model
        /// </summary>
        /// <value>The view model.</value>
        public new DialogViewModelBase ViewModel
        {
            // Explicit cast, so a base view model of another type throws rather than returning
            // null.
            get => (DialogViewModelBase) base.ViewModel;
            set => base.ViewModel = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PriteBex.Droid.Controls.MvxDialogFragmentView"/> class.
        /// </summary>
        public MvxDialogFragmentView()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MvxDialogFragmentView" /> class.
        /// </summary>
        /// <param name="javaReference">The handle value.</param>
        /// <param name="transfer">The handle transfer.</param>
        public MvxDialogFragmentView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PriteBex.Droid.Controls.MvxDialogFragmentView"/> class.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        public MvxDialogFragmentView(DialogViewModelBase viewModel,
            Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction)
        {
            // Two-callback form; the neutral callback stays null, so a neutral button, if shown,
            // does nothing.
            ViewModel = viewModel;
            this.onApprovedAction = onApprovedAction;
            this.onDeclinedAction = onDeclinedAction;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PriteBex.Droid.Controls.MvxDialogFragmentView"/> class.
        /// </summary>
        public MvxDialogFragmentView(DialogViewModelBase viewmodel,
            Action<DialogViewModelBase> onApprovedAction, Action<DialogViewModelBase> onDeclinedAction
            , Action<DialogViewModelBase> onNeutralAction)
        {
            ViewModel = viewmodel;
            this.onApprovedAction = onApprovedAction;
            this.onDeclinedAction = onDeclinedAction;
            this.onNeutralAction = onNeutralAction;
        }

        /// <summary>
        /// Creates the binding set.
        /// </summary>
        /// <returns>The binding set.</returns>
        public MvxFluentBindingDescriptionSet<IMvxFragmentView<DialogViewModelBase>, DialogViewModelBase> CreateBindingSet()
        {
            return null;
        }
        
        public override Dialog OnCreateDialog(Bundle savedState)
        {
            // The binding context must exist before BindingInflate below.
            this.EnsureBindingContextSet();

            //try get view name first
            if (savedState != null && savedState.ContainsKey(CachedViewNameSaveKey))
            {
                // Only the name is restored here; it is used further down only if the type-based
                // lookup fails.
                restoredViewName = savedState.GetString(CachedViewNameSaveKey);
            }

            if (ViewModel == null)
            {
                VelroZa.Core.Services.Logs.Logger(this).LogError("MvxDialogFragmentView - ViewModel == null");
                // Without a view model there is nothing to show, so an empty dialog is returned
                // and later dismissed in OnStart.
                return CreateDismissableEmptyDialog();
            }

            View view = null;
            if (ViewModel is DialogMarkdownViewModelBase viewModel)
            {
                var defaultView = "DialogMarkdownContentView";
                // GetIdentifier returns 0 when no layout of that name exists; resource names are
                // lower case, hence ToLower.
                var defaultViewID = Resources.GetIdentifier(defaultView.ToLower(), "layout", Activity.PackageName);
                if (defaultViewID == 0)
                {
                    VelroZa.Core.Services.Logs.Logger(this).LogError("MvxDialogFragmentView - Resources not found : " + defaultView);
                    return CreateDismissableEmptyDialog();
                }
                
                usedViewName = defaultView;
                view = this.BindingInflate(defaultViewID, null);

                // The placeholder is laid out right to left when the selected language is written
                // that way.
                var textDirection = viewModel.WriteSelectedLanguageRightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;
                // Tooltip dialogs build their markdown views through a different supplier.
                var uiComponentsSupplier = ViewModel.IsTooltip
                    ? new Services.TooltipViewSupplier(Activity)
                    : new Services.NormalViewSupplier(Activity);

                var markdownPlaceholder = view.FindViewById<LinearLayout>(Resource.Id.dialog_markdown_content_placeholder);
                CreateViewsFromMarkdownContent(markdownPlaceholder, viewModel.Markdown, textDirection, uiComponentsSupplier);
            }
            else
            {
                // Replace removes every "Model" in the type name: for example
                // ConfirmDialogViewModel becomes ConfirmDialogView and is looked up as the layout
                // confirmdialogview.
                var defaultView = ViewModel.GetType().Name.Replace("Model", "");
                var defaultViewID = Resources.GetIdentifier(defaultView.ToLower(), "layout", Activity.PackageName);
                if (defaultViewID == 0)
                {
                    VelroZa.Core.Services.Logs.Logger(this).LogError("MvxDialogFragmentView - Resources not found : " + defaultView);
                    // After recreation the type name may not map to a layout, so the name saved
                    // before recreation is tried instead.
                    if (!string.IsNullOrEmpty(restoredViewName))
                    {
                        defaultView = restoredViewName;
                        defaultViewID = Resources.GetIdentifier(defaultView.ToLower(), "layout", Activity.PackageName);
                    }

                    if (defaultViewID == 0)
                    {
                        VelroZa.Core.Services.Logs.Logger(this).LogError("MvxDialogFragmentView - Resources not found : " + defaultView);
                    }
                    else
                    {
                        VelroZa.Core.Services.Logs.Logger(this).LogError("MvxDialogFragmentView - Resources used from restoredViewName : " + defaultView);
                    }
                }
                
                // Both lookups failed, so the fallback empty dialog is used.
                if (defaultViewID == 0)
                {
                    return CreateDismissableEmptyDialog();
                }

                usedViewName = defaultView;
                view = this.BindingInflate(defaultViewID, null);
            }
            
			int dialogBuilderStyle;
			// Neutral notifications use the default builder style and all others the borderless
			// one, each in a dark or light variant.
			if (ThemeExtensions.IsDarkTheme(this))
			{
				dialogBuilderStyle = ViewModel.NotificationStyle == DialogNotificationStyle.Neutral
						? Resource.Style.BuilderAlertDialog_default
						: Resource.Style.BuilderAlertDialog_borderless;
			}
			else
			{
				dialogBuilderStyle = ViewModel.NotificationStyle == DialogNotificationStyle.Neutral
						? Resource.Style.BuilderAlertDialog_default_light
						: Resource.Style.BuilderAlertDialog_borderless_light;
			}

			var builder = new AlertDialog.Builder(Activity, dialogBuilderStyle);
            // A null or whitespace title is replaced by an empty string.
            builder.SetTitle(string.IsNullOrWhiteSpace(ViewModel.Title) ? string.Empty : ViewModel.Title);
            builder.SetView(view);
            // Decline and approve buttons are always added; the lambdas forward to the stored
            // callbacks.
            builder.SetNegativeButton(ViewModel.DeclineButtonText, (s, a) => OnDeclined());
            builder.SetPositiveButton(ViewModel.ApproveButtonText, (s, a) => OnApproved());
            
            // The neutral button is added only when its text is non-empty.
            if (!string.IsNullOrEmpty(ViewModel.NeutralButtonText))
            {
                builder.SetNeutralButton(ViewModel.NeutralButtonText, (s, a) => OnNeutralAction());
            }

            dialogView = builder.Create();
			// Button colours can only be set once the dialog is shown and its buttons exist.
			dialogView.ShowEvent += DialogViewOnShowEvent;

            return dialogView;
        }
        
        /// <summary>
        /// Saves the layout name so a recreated fragment can fall back to it in OnCreateDialog.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            if (!string.IsNullOrEmpty(usedViewName))
            {
                outState.PutString(CachedViewNameSaveKey, usedViewName);
            }
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Creates the dismissable empty dialog.
        /// </summary>
        /// <returns>The dismissable empty dialog.</returns>
        private Dialog CreateDismissableEmptyDialog()
        {
            // The flag makes OnStart dismiss the fragment once the dialog has started.
            this.mustBeDismissed = true;
            return new AlertDialog.Builder(Activity).Create();
        }
        
        /// <summary>
		/// Dialogs the view on show event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="eventArgs">Event arguments.</param>
		private void DialogViewOnShowEvent(object sender, EventArgs eventArgs)
		{
			// Negative and neutral buttons get the secondary and tertiary text colours from
			// resources.
			var btnNegative = dialogView.GetButton((int)DialogButtonType.Negative);
			btnNegative.SetTextColor(new Color(ContextCompat.GetColor(dialogView.Context, Resource.Color.secondaryTextColor)));

			var btnNeutral = dialogView.GetButton((int)DialogButtonType.Neutral);
			btnNeutral.SetTextColor(new Color(ContextCompat.GetColor(dialogView.Context, Resource.Color.tertiaryTextColor)));
		    
		    // Overlay view models are told on the UI thread that the dialog became visible.
		    if (ViewModel is InformationOverlayViewModel overlayModel)
		    {
		        UiDispatcher.BeginInvokeOnUiThread(() => { overlayModel.OnVisible?.Invoke(); });
		    }	
		}

        /// <summary>
        /// Raises the start event.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            // Setting the layout here makes the dialog span the full width, which a window only
            // accepts once the dialog has started.
            dialogView?.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // Empty fallback dialogs are dismissed here, after the base class has started them.
            if (mustBeDismissed)
            {
                this.Dismiss();
            }
        }

        /// <summary>
        /// Raises the pause event.
        /// </summary>
        public override void OnPause()
        {
            // A missing view model or one asking to close on pause dismisses the dialog before the
            // base pause runs.
            if (ViewModel == null || ViewModel.CloseWhenPaused)
            {
                Dialog?.Dismiss();
            }

            base.OnPause();
        }

        public override void OnStop()
        {
            // Lets the view model react to the fragment stopping before the base stop runs.
            this.ViewModel?.OnStop();
            base.OnStop();
        }

        private void OnApproved()
        {
            this.onApprovedAction?.Invoke(ViewModel);
        }

        private void OnDeclined()
        {
            this.onDeclinedAction?.Invoke(ViewModel);
        }

        private void OnNeutralAction()
        {
            this.onNeutralAction?.Invoke(ViewModel);
        }
        
        /// <summary>
        /// Creates all the views from the markdown content.
        /// </summary>
        /// <param name="markdownLayout">markdownLayout</param>
        /// <param name="markdownContent">Markdown content.</param>
        /// <param name="layoutDirection">Layout direction for the viewer</param>
        /// <param name="uiComponentSupplier">Ui component supplier.</param>
        private void CreateViewsFromMarkdownContent(LinearLayout markdownLayout, string markdownContent,
            LayoutDirection layoutDirection, ViewSupplier uiComponentSupplier)
        {
            // Fills the placeholder with views parsed from the markdown, using layout resources
            // chosen by the view model's flags.
            markdownLayout.LayoutDirection = layoutDirection;

            var uiComponentSupplierSettings = uiComponentSupplier.Settings;
            uiComponentSupplierSettings.TextViewLayoutResourceId = Resource.Layout.Idpf2020TextViewLayout;
            uiComponentSupplierSettings.BlockQuoteViewLayoutResourceId = Resource.Layout.Idpf2020BlockQuoteViewLayout;
            uiComponentSupplierSettings.ImageViewLayoutResourceId = Resource.Layout.Idpf2020ImageLayout;
            uiComponentSupplierSettings.ImageViewSubcriptionStyleResourceId = Resource.Layout.view_markdown_moodDetailsSubcription;
            uiComponentSupplierSettings.ListViewLayoutResourceId = Resource.Layout.Idpf2020ListLayout;
            uiComponentSupplierSettings.ListItemViewLayoutResourceId = Resource.Layout.Idpf2020ListItemLayout;
            uiComponentSupplierSettings.ListItemBulletTextViewLayoutResourceId = Resource.Layout.Idpf2020ListItemBulletTextViewLayout;
            uiComponentSupplierSettings.HorizontalRuleViewLayoutResourceId = Resource.Layout.Idpf2020HorizontalRuleLayout;
            uiComponentSupplierSettings.ListItemTextViewLayoutResourceId = Resource.Layout.Idpf2020ListItemTextViewLayout;
            uiComponentSupplierSettings.ListItemBulletOddCharacter = "ο";
            uiComponentSupplierSettings.ListItemBulletEvenCharacter = "◊";

            // Header levels 1 to 6 use coloured or plain layouts, picked by UseColoredHeaders.
            if (ViewModel.UseColoredHeaders)
            {
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[1] = Resource.Layout.Idpf2020ColoredHeader1Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[2] = Resource.Layout.Idpf2020ColoredHeader2Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[3] = Resource.Layout.Idpf2020ColoredHeader3Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[4] = Resource.Layout.Idpf2020ColoredHeader4Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[5] = Resource.Layout.Idpf2020ColoredHeader5Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[6] = Resource.Layout.Idpf2020ColoredHeader6Layout;
            }
            else
            {
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[1] = Resource.Layout.Idpf2020Header1Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[2] = Resource.Layout.Idpf2020Header2Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[3] = Resource.Layout.Idpf2020Header3Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[4] = Resource.Layout.Idpf2020Header4Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[5] = Resource.Layout.Idpf2020Header5Layout;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[6] = Resource.Layout.Idpf2020Header6Layout;
            }

            // Runs after the header choice above, so for tooltips the level-2 header and list
            // layouts replace those set earlier.
            if (ViewModel.IsTooltip)
            {
                uiComponentSupplierSettings.ImageViewSubcriptionStyleResourceId = Resource.Layout.view_markdown_moodDetailsSubcription;
                uiComponentSupplierSettings.HeaderLevelLayoutResourceIds[2] = Resource.Layout.Idpf2020TooltipHeader2Layout;
                uiComponentSupplierSettings.ListViewLayoutResourceId = Resource.Layout.Idpf2020TooltipListLayout;
                uiComponentSupplierSettings.ListItemBulletTextViewLayoutResourceId = Resource.Layout.Idpf2020TooltipListItemBulletTextViewLayout;
            }

            // The parser turns the markdown into a list of views through the supplier, and each is
            // appended to the placeholder in order.
            var markdownParser = new MarkdownParser<View>(uiComponentSupplier);
            var markdownParsedList = markdownParser.Parse(markdownContent);
            
            for (int i = 0; i < markdownParsedList.Count; i++)
            {
                markdownLayout.AddView(markdownParsedList[i]);
            }
            
            // Collects every descendant view of the placeholder; the first one gets the tap
            // handler below.
            var allChildren = markdownLayout?.GetAllOffspring();

            // Markdown that produced no views gets no scanner gesture.
            if (ViewModel.UseScannerPopup && allChildren?.Any() == true)
            {
                View secretScannerGesture = allChildren.First();
                secretScannerGesture.Click += async (object sender, EventArgs args) =>
                {
                    // Example: taps at 0, 300, 600, 800 and 950 ms give counts 1 to 5 and open the
                    // scanner on the fifth; a tap 1200 ms after the first starts over at 1.
                    var timeSpan = DateTime.Now - _firstTap;
                    var msDifference = timeSpan.TotalMilliseconds;
                    if (msDifference > TIME_TRESHOLD) // reset to first tap if time is more than treshold
    				{
                        _tapCount = 1;
                        _firstTap = DateTime.Now;
                    }
                    else
    				{
                        _tapCount++;
                    }

                    if (_tapCount == TAP_COUNT_TRESHOLD)
                    {
                        var scannerService = Mvx.IoCProvider.Resolve<IScannerService>(); 
                        var scannedCode = await scannerService.ScanQrCode();
                        // A null scan result is passed on as an empty string, and the code is then
                        // registered with the coupon service.
                        var code = string.IsNullOrEmpty(scannedCode) ? "" : scannedCode;
                        
                        var couponService = Mvx.IoCProvider.Resolve<ICouponService>();
                        var valid = await couponService.RegisterCouponCode(code);
                    }
                };
            }
            
            if (allChildren != null)
            {
                foreach (var child in allChildren)
                {
                    child?.Dispose();
                }
            }

            markdownLayout?.Dispose();
        }

    }
}
