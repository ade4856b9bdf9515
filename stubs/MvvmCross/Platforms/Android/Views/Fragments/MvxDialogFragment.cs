// Stands in for MvvmCross's dialog fragment (MvvmCross.Platforms.Android.Views.Fragments): a
// DialogFragment whose view model is its data context, bound through the binding context the
// app sets before BindingInflate.
using System;
using Android.Runtime;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public class MvxDialogFragment : DialogFragment, IMvxFragmentView
    {
        private IMvxBindingContext bindingContext;
        private object dataContext;

        public MvxDialogFragment()
        {
        }

        protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// A binding context set later takes the data context given so far, unless it brings
        /// one of its own.
        /// </summary>
        public IMvxBindingContext BindingContext
        {
            get => bindingContext;
            set
            {
                bindingContext = value;
                if (bindingContext != null && bindingContext.DataContext == null)
                {
                    bindingContext.DataContext = dataContext;
                }
            }
        }

        public object DataContext
        {
            get => bindingContext != null ? bindingContext.DataContext : dataContext;
            set
            {
                dataContext = value;
                if (bindingContext != null)
                {
                    bindingContext.DataContext = value;
                }
            }
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        public override void OnDestroy()
        {
            bindingContext?.ClearAllBindings();
            base.OnDestroy();
        }
    }
}
