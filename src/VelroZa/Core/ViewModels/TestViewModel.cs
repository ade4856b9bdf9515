/*
 * Holds a bindable coach message; its setter raises a change notification even when the value is
 * unchanged.
 */
using MvvmCross.ViewModels;

namespace VelroZa.Core.ViewModels
{
    public class TestViewModel : MvxViewModel
    {
        private string coachMessage;

        public string CoachMessage
        {
            get { return coachMessage; }
            set
            {
                coachMessage = value;
                RaisePropertyChanged(() => CoachMessage);
            }
        }
    }
}
