/*
 * Extension methods that prepare MvvmCross fragment views. EnsureBindingContextSet ties the
 * binding context to the fragment's current activity inflater. EnsureViewModelSet creates a view
 * model through IoC when none is set and uses it as the DataContext when that is empty.
 */
using AndroidX.Fragment.App;

using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Exceptions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace PriteBex.Droid.Helpers
{
    public static class MvxDialogHelper
    {
        public static void EnsureBindingContextSet(this IMvxFragmentView fragment)
        {
            // Views that are not Android fragments are rejected with an MvxException.
            var bindingFragment = fragment.ToFragment();
            if (bindingFragment == null)
            {
                throw new MvxException($"{nameof(EnsureBindingContextSet)} called on an {nameof(IMvxFragmentView)} which is not an Android Fragment: {fragment}");
            }

            if (fragment.BindingContext == null)
            {
                // A new context is built with whatever DataContext the fragment holds at this
                // moment.
                fragment.BindingContext =
                    new MvxAndroidBindingContext(bindingFragment.Activity, new MvxSimpleLayoutInflaterHolder(bindingFragment.Activity.LayoutInflater), fragment.DataContext);
            }
            else if (fragment.BindingContext is IMvxAndroidBindingContext androidBindingContext)
            {
                // An existing Android binding context keeps its data and only gets the current
                // activity's inflater; other context types are left unchanged.
                androidBindingContext.LayoutInflaterHolder = new MvxSimpleLayoutInflaterHolder(bindingFragment.Activity.LayoutInflater);
            }
        }

        public static void EnsureViewModelSet<TViewModel>(this IMvxFragmentView<TViewModel> fragment)
            where TViewModel : class, IMvxViewModel
        {
            // A null fragment is ignored.
            if (fragment == null) { return; }

            if (fragment.ViewModel == null)
            {
                // Built with IoCConstruct, so constructor dependencies come from the container; an
                // existing view model is never replaced.
                fragment.ViewModel = Mvx.IoCProvider.IoCConstruct<TViewModel>();
            }

            if (fragment.DataContext == null)
            {
                // An existing DataContext is kept even if it differs from the view model.
                fragment.DataContext = fragment.ViewModel;
            }

        }
    }
}
