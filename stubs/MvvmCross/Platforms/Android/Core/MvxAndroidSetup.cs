// Stands in for MvvmCross's Android setup (MvvmCross.Platforms.Android.Core): the run order of
// MvvmCross's start (IoC, logging, platform services, first chance, the app, its settings, the
// binding factories, the secondary stage), which the app's Setup class takes part in by overriding.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup
    {
        public Context ApplicationContext { get; private set; }

        public virtual void PlatformInitialize(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        /// <summary>
        /// Logging comes before the first chance, because the app's first-chance services log
        /// while they are built; the app is registered before InitializeSettings, which reads it.
        /// </summary>
        internal void Initialize()
        {
            var iocProvider = Mvx.IoCProvider;

            InitializeLoggingServices(iocProvider);
            MvxLogHost.Default?.LogTrace("Setup: primary start");
            InitializePlatformServices(iocProvider);
            InitializeFirstChance(iocProvider);

            MvxLogHost.Default?.LogTrace("Setup: creating the app");
            var app = CreateApp(iocProvider);
            iocProvider.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();

            InitializeSettings(iocProvider);

            var registry = new MvxTargetBindingFactoryRegistry();
            iocProvider.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
            FillTargetFactories(registry);

            InitializeSecondary();
            MvxLogHost.Default?.LogTrace("Setup: done");
        }

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
        }

        protected abstract ILoggerProvider CreateLogProvider();

        protected abstract ILoggerFactory CreateLogFactory();

        protected abstract IMvxApplication CreateApp(IMvxIoCProvider iocProvider);

        protected virtual IMvxSettings InitializeSettings(IMvxIoCProvider iocProvider)
        {
            var settings = new Settings();
            iocProvider.RegisterSingleton<IMvxSettings>(settings);
            return settings;
        }

        /// <summary>
        /// The bindings every Android layout can use; the app's Setup adds its own after these.
        /// </summary>
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // Only these six bindings are registered in this stub, whereas MvvmCross's Android
            // setup registers a much larger set of target bindings for its widgets.
            registry.RegisterCustomBindingFactory<TextView>(MvxTextViewTextTargetBinding.BindingName, view => new MvxTextViewTextTargetBinding(view));
            registry.RegisterCustomBindingFactory<View>("Visibility", view => new MvxViewVisibleTargetBinding(view));
            registry.RegisterCustomBindingFactory<View>("Visible", view => new MvxViewVisibleTargetBinding(view));
            registry.RegisterCustomBindingFactory<View>("Click", view => new MvxViewClickBinding(view));
            registry.RegisterCustomBindingFactory<CompoundButton>("Checked", view => new MvxCompoundButtonCheckedTargetBinding(view));
            registry.RegisterCustomBindingFactory<MvxListView>("ItemClick", view => new MvxListViewItemClickTargetBinding(view));
        }

        public virtual void InitializeSecondary()
        {
        }

        /// <summary>
        /// ILogger&lt;T&gt; for any T is built from the registered factory.
        /// </summary>
        private void InitializeLoggingServices(IMvxIoCProvider iocProvider)
        {
            var logFactory = CreateLogFactory();
            var logProvider = CreateLogProvider();
            if (logFactory == null)
            {
                return;
            }

            if (logProvider != null)
            {
                iocProvider.RegisterSingleton<ILoggerProvider>(logProvider);
            }

            iocProvider.RegisterSingleton<ILoggerFactory>(logFactory);
            iocProvider.RegisterType(typeof(ILogger<>), typeof(Logger<>));
            MvxLogHost.Default = logFactory.CreateLogger("MvvmCross");
        }

        private void InitializePlatformServices(IMvxIoCProvider iocProvider)
        {
            iocProvider.RegisterSingleton<MvxAndroidSetup>(this);
            iocProvider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxAndroidMainThreadDispatcher());

            var topActivity = new MvxAndroidCurrentTopActivity();
            iocProvider.RegisterSingleton<MvxAndroidCurrentTopActivity>(topActivity);
            iocProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(topActivity);

            var presenter = new MvxAndroidViewPresenter(ApplicationContext, GetType().Assembly);
            iocProvider.RegisterSingleton<MvxAndroidViewPresenter>(presenter);
            // The presenter itself serves as the navigation service in this stub. MvvmCross
            // registers a separate navigation service that passes requests on to the presenter.
            iocProvider.RegisterSingleton<IMvxNavigationService>(presenter);
        }

        private sealed class Settings : IMvxSettings
        {
        }
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup
        where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp(IMvxIoCProvider iocProvider)
        {
            return iocProvider.IoCConstruct<TApplication>();
        }
    }
}
