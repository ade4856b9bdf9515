/*
 * Common base for dialog view models. Plain settable texts, flags and a notification style
 * describe how a dialog looks, and a checkbox counts as used only when CheckBoxText is non-empty.
 * OnStop hands the instance to an optional callback. Only IsChecked raises change notifications,
 * so later changes to the other properties reach no binding.
 */
using MvvmCross.ViewModels;
using System;

using MvvmCross.Navigation;
using MvvmCross.Commands;
using MvvmCross.Core;
using MvvmCross;

namespace VelroZa.Core.ViewModels
{
    public class DialogViewModelBase : MvxViewModel
    {
        private bool isChecked;
        public bool CloseIosOutsideTap { get; set; } = true;
        public bool CloseWhenPaused { get; set; } = true;

        /// <summary>
        /// Texts start empty rather than null, so IsCheckBoxUsed is false and views get empty
        /// labels unless a caller sets them.
        /// </summary>
        public DialogViewModelBase()
        {
            Title = String.Empty;
            Message = String.Empty;
            ApproveButtonText = String.Empty;
            DeclineButtonText = String.Empty;
            NeutralButtonText = String.Empty;
            CheckBoxText = String.Empty;
            NotificationStyle = DialogNotificationStyle.Neutral;
        }

        public DialogNotificationStyle NotificationStyle { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string ApproveButtonText { get; set; }
        public string DeclineButtonText { get; set; }
        public string NeutralButtonText { get; set; }
        public bool UseColoredHeaders { get; set; }
        public bool IsTooltip { get; set; }
        public bool IsAppendix { get; set; }
        public bool UseCloseButton { get; set; }
        public bool UseScannerPopup { get; set; }
        public bool RemoveRightPadding { get; set; }
        public string ScrollLocation { get; set; }
        public Action<DialogViewModelBase> OnStopAction { get; set; }
        public string CheckBoxText { get; set; }
        public bool IsCheckBoxUsed => !string.IsNullOrEmpty(CheckBoxText);
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }

                isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        /// <summary>
        /// Subclasses override this to delay or replace the callback; DisclaimerViewModel does so
        /// while its disclaimer is unconfirmed.
        /// </summary>
        public virtual void OnStop()
        {
            OnStopAction?.Invoke(this);
        }
    }
}
