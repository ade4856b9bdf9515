/*
 * Markdown dialog for overlays that adds two bindable values: whether the overlay opened
 * automatically, and the close button's label.
 */
namespace VelroZa.Core.ViewModels
{
    internal class BasicOverlayViewModel : DialogMarkdownViewModelBase
    {
        private bool isOpenedAutomaticly = false;
        private string closeButtonText;

        public BasicOverlayViewModel(string markdown) : base(markdown)
        {
        }

        public bool IsOpenedAutomaticly 
        { 
            get { return isOpenedAutomaticly; }
            set 
            {
                // Equal values return early, so a repeated assignment raises no change
                // notification.
                if (isOpenedAutomaticly == value) return;
                isOpenedAutomaticly = value;
                RaisePropertyChanged(() => IsOpenedAutomaticly);
            }
        }

        public string CloseButtonText
        {
            get { return closeButtonText; }
            set
            {
                if (closeButtonText == value) return;
                closeButtonText = value;
                RaisePropertyChanged(() => CloseButtonText);
            }
        }
    }
}
