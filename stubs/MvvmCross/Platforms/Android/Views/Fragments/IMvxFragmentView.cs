// Stands in for MvvmCross's fragment view contracts (MvvmCross.Platforms.Android.Views.Fragments):
// a fragment with a binding context, a data context and (typed) view model.
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public interface IMvxFragmentView : IMvxBindingContextOwner
    {
        object DataContext { get; set; }
    }

    public interface IMvxFragmentView<TViewModel> : IMvxFragmentView
        where TViewModel : class, IMvxViewModel
    {
        TViewModel ViewModel { get; set; }
    }

    public static class MvxFragmentExtensions
    {
        public static Fragment ToFragment(this IMvxFragmentView fragmentView)
        {
            return fragmentView as Fragment;
        }
    }
}
