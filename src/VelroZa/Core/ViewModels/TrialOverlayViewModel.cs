/*
 * Overlay dialog that adds a bindable purchase button label to the basic overlay, notifying
 * bindings only when the label changes.
 */
namespace VelroZa.Core.ViewModels
{
    internal class TrialOverlayViewModel : BasicOverlayViewModel
    {
        private string purchaseButtonText;

        public TrialOverlayViewModel(string markdown) : base(markdown)
        {
        }

        public string PurchaseButtonText
        {
            get { return purchaseButtonText; }
            set
            {
                if (purchaseButtonText == value) return;
                purchaseButtonText = value;
                RaisePropertyChanged(() => PurchaseButtonText);
            }
        }
    }
}
