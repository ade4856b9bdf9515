/*
 * View model for a tutorial step whose title, message and button text start as empty strings
 * rather than null. StepNumber stays 0 until assigned, and these auto-property setters raise no
 * change notifications.
 */
using VelroZa.Core.Common;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace VelroZa.Core.ViewModels
{
    public class BaseTutorialStep : MvxViewModel
    {
        public BaseTutorialStep()
        {
            Title = string.Empty;
            Message = string.Empty;
            ApproveButtonText = string.Empty;
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public string ApproveButtonText { get; set; }

        public int StepNumber { get; set; }
    }
}
