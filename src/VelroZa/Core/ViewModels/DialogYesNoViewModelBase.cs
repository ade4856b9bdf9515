/*
 * Dialog base with no behavior beyond DialogViewModelBase; its constructor is empty.
 */
using VelroZa.Core.Services;
using MvvmCross.ViewModels;

namespace VelroZa.Core.ViewModels
{
    public class DialogYesNoViewModelBase : DialogViewModelBase
    {
        public DialogYesNoViewModelBase()
        {
        }
    }
}
