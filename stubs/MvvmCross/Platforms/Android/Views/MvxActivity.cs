// Stands in for MvvmCross's activities (MvvmCross.Platforms.Android.Views): an AppCompatActivity
// whose view model comes from the navigation request in its intent (or is built for it), whose
// layout is binding-inflated against the view model, and whose lifecycle drives the view model's.
using System;
using System.Runtime.CompilerServices;
using Android.OS;
using AndroidX.AppCompat.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public class MvxActivity : AppCompatActivity, IMvxBindingContextOwner
    {
        // Start runs once per view model, even when a second view shows the same one.
        private static readonly ConditionalWeakTable<IMvxViewModel, object> startedViewModels = new ConditionalWeakTable<IMvxViewModel, object>();

        private IMvxBindingContext bindingContext;
        private bool isAppearing;

        public MvxActivity()
        {
        }

        protected MvxActivity(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public IMvxBindingContext BindingContext
        {
            get => bindingContext ?? (bindingContext = new MvxAndroidBindingContext(this, new MvxSimpleLayoutInflaterHolder(LayoutInflater)));
            set => bindingContext = value;
        }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// This activity is the top activity before anything else runs, so views built by the
        /// derived class's SetContentView already find it.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            TopActivity?.OnActivityCreatedOrResumed(this);

            base.OnCreate(bundle);

            var presenter = Presenter;
            if (ViewModel == null && presenter != null)
            {
                ViewModel = presenter.LoadViewModel(this);
            }

            presenter?.OnViewCreated(this);

            var viewModel = ViewModel;
            if (viewModel != null)
            {
                viewModel.ViewCreated();
                if (!startedViewModels.TryGetValue(viewModel, out _))
                {
                    startedViewModels.Add(viewModel, null);
                    viewModel.Start();
                }
            }
        }

        public override void SetContentView(int layoutResID)
        {
            var view = this.BindingInflate(layoutResID, null);
            SetContentView(view);
        }

        protected override void OnStart()
        {
            base.OnStart();
            RaiseViewAppearing();
        }

        protected override void OnResume()
        {
            TopActivity?.OnActivityCreatedOrResumed(this);
            base.OnResume();
            RaiseViewAppearing();
            ViewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (isAppearing)
            {
                isAppearing = false;
                ViewModel?.ViewDisappearing();
                ViewModel?.ViewDisappeared();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroyed();
            Presenter?.OnViewDestroyed(this);
            TopActivity?.OnActivityDestroyed(this);
            bindingContext?.ClearAllBindings();
        }

        /// <summary>
        /// The view model of this view type: T of MvxActivity&lt;T&gt;, else found by name (XView
        /// shows XViewModel).
        /// </summary>
        internal virtual Type ViewModelType => null;

        private static MvxAndroidCurrentTopActivity TopActivity
            => Mvx.IoCProvider.TryResolve<MvxAndroidCurrentTopActivity>(out var topActivity) ? topActivity : null;

        private static MvxAndroidViewPresenter Presenter
            => Mvx.IoCProvider.TryResolve<MvxAndroidViewPresenter>(out var presenter) ? presenter : null;

        // Once per stretch on screen: OnStart and OnResume both come before the view appears.
        private void RaiseViewAppearing()
        {
            if (!isAppearing)
            {
                isAppearing = true;
                ViewModel?.ViewAppearing();
            }
        }
    }

    public class MvxActivity<TViewModel> : MvxActivity
        where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }

        internal override Type ViewModelType => typeof(TViewModel);
    }
}
