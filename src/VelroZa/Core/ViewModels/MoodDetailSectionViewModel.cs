/*
 * Shows one detail section's text in Content, raising a change notification only when the text
 * differs. When GoBackCommand runs, it closes itself through the MvvmCross navigation service
 * resolved at construction.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross;

namespace VelroZa.Core.ViewModels
{
    public class MoodDetailSectionViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService mvxNavigationService;

        private string content;

        public MoodDetailSectionViewModel()
        {
            mvxNavigationService = Mvx.IoCProvider.Resolve< IMvxNavigationService>();
		}

        /// <summary>
        /// A new command wrapping Close is created on each read.
        /// </summary>
        public MvxCommand GoBackCommand => new MvxCommand(Close);

        public string Content
        {
            get { return content; }
            set
            {
                if (content == value) return;
                content = value;
                RaisePropertyChanged(() => Content);
            }
        }

        public void Close()
        {
            mvxNavigationService.Close(this);
        }
    }
}
