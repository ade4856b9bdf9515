// Stands in for MvvmCross's Android presenter and navigation service (MvvmCross.Platforms.Android.
// Presenters, MvvmCross.Navigation): builds and prepares the view model, starts the activity that
// shows it (XView for XViewModel, or the MvxActivity<T> whose T it is) with the request in an
// intent extra, and finishes that activity when the view model is closed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using MvvmCross.Base;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Platforms.Android.Presenters
{
    public class MvxAndroidViewPresenter : IMvxNavigationService
    {
        public const string ViewModelRequestExtra = "MvxLaunchData";

        private readonly Context applicationContext;
        private readonly Assembly viewAssembly;
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, IMvxViewModel> pendingRequests = new Dictionary<string, IMvxViewModel>();
        private readonly Dictionary<Type, Type> viewTypes = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Type> viewModelTypes = new Dictionary<Type, Type>();
        private readonly List<MvxActivity> liveViews = new List<MvxActivity>();

        public MvxAndroidViewPresenter(Context applicationContext, Assembly viewAssembly)
        {
            this.applicationContext = applicationContext;
            this.viewAssembly = viewAssembly;
        }

        public async Task<bool> Navigate<TViewModel>()
            where TViewModel : IMvxViewModel
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Init(new MvxBundle());
            viewModel.Prepare();
            // In both Navigate methods Initialize is awaited before the view is started; MvvmCross
            // instead starts it as the view model's InitializeTask and shows the view without
            // waiting for it.
            await viewModel.Initialize();
            return await Show(viewModel);
        }

        public async Task<bool> Navigate<TViewModel, TParameter>(TParameter param)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Init(new MvxBundle());
            viewModel.Prepare();
            viewModel.Prepare(param);
            await viewModel.Initialize();
            return await Show(viewModel);
        }

        /// <summary>
        /// Finishes the activity showing the view model; false when none shows it.
        /// </summary>
        public async Task<bool> Close(IMvxViewModel viewModel)
        {
            MvxActivity view;
            lock (syncRoot)
            {
                // Any live view showing the view model can be finished here, the most recently
                // created first; the MvvmCross Android presenter finishes only the current top
                // activity, and when that activity shows another view model it logs a warning and
                // returns false.
                view = liveViews.LastOrDefault(v => ReferenceEquals(v.ViewModel, viewModel));
            }

            if (view == null)
            {
                MvxLogHost.Default?.LogWarning("Close: no view shows {ViewModel}", viewModel?.GetType().Name);
                return false;
            }

            await Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() => view.Finish(), false);
            return true;
        }

        /// <summary>
        /// The view model requested in the activity's intent, or, for an activity started without
        /// a request, a new one of its view model type (Init, Prepare and Initialize started).
        /// </summary>
        internal IMvxViewModel LoadViewModel(MvxActivity view)
        {
            var key = view.Intent?.GetStringExtra(ViewModelRequestExtra);
            if (key != null)
            {
                lock (syncRoot)
                {
                    if (pendingRequests.TryGetValue(key, out var requested))
                    {
                        pendingRequests.Remove(key);
                        return requested;
                    }
                }
            }

            var viewModelType = FindViewModelType(view);
            if (viewModelType == null)
            {
                return null;
            }

            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Init(new MvxBundle());
            viewModel.Prepare();
            var initialize = viewModel.Initialize();
            initialize.ContinueWith(t => MvxLogHost.Default?.LogError(t.Exception, "Initialize of {ViewModel} failed", viewModelType.Name), TaskContinuationOptions.OnlyOnFaulted);
            return viewModel;
        }

        internal void OnViewCreated(MvxActivity view)
        {
            lock (syncRoot)
            {
                liveViews.Add(view);
            }
        }

        internal void OnViewDestroyed(MvxActivity view)
        {
            lock (syncRoot)
            {
                liveViews.Remove(view);
            }
        }

        private async Task<bool> Show(IMvxViewModel viewModel)
        {
            var viewType = FindViewType(viewModel.GetType())
                ?? throw new MvxException($"No view (an MvxActivity) found for {viewModel.GetType().FullName}");

            var key = Guid.NewGuid().ToString("N");
            lock (syncRoot)
            {
                // The view model instance waits here under a fresh GUID key, which is all the
                // intent extra carries, until LoadViewModel takes it; MvvmCross passes instance
                // requests through its child view model cache instead.
                pendingRequests[key] = viewModel;
            }

            await Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
                var context = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity ?? applicationContext;
                var intent = new Intent(context, viewType);
                intent.PutExtra(ViewModelRequestExtra, key);
                context.StartActivity(intent);
            }, false);
            return true;
        }

        private Type FindViewType(Type viewModelType)
        {
            lock (syncRoot)
            {
                if (viewTypes.TryGetValue(viewModelType, out var known))
                {
                    return known;
                }
            }

            // Views are looked up lazily, only in the one view assembly, on the first navigation
            // to each view model type, and a miss is cached as null; MvvmCross fills its views
            // container once during setup.
            var views = GetLoadableTypes(viewAssembly)
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && typeof(MvxActivity).IsAssignableFrom(t))
                .ToList();
            var viewName = viewModelType.Name.EndsWith("ViewModel", StringComparison.Ordinal) ? viewModelType.Name.Substring(0, viewModelType.Name.Length - "Model".Length) : null;
            var viewType = views.FirstOrDefault(t => GetGenericViewModelType(t) == viewModelType)
                ?? views.FirstOrDefault(t => t.Name == viewName);

            lock (syncRoot)
            {
                viewTypes[viewModelType] = viewType;
            }

            return viewType;
        }

        private Type FindViewModelType(MvxActivity view)
        {
            var viewType = view.GetType();
            lock (syncRoot)
            {
                if (viewModelTypes.TryGetValue(viewType, out var known))
                {
                    return known;
                }
            }

            var viewModelType = view.ViewModelType;
            if (viewModelType == null && viewType.Name.EndsWith("View", StringComparison.Ordinal))
            {
                var viewModelName = viewType.Name + "Model";
                viewModelType = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic)
                    .SelectMany(GetLoadableTypes)
                    .FirstOrDefault(t => t.Name == viewModelName && t.IsClass && !t.IsAbstract && typeof(IMvxViewModel).IsAssignableFrom(t));
            }

            lock (syncRoot)
            {
                viewModelTypes[viewType] = viewModelType;
            }

            return viewModelType;
        }

        private static Type GetGenericViewModelType(Type viewType)
        {
            for (var type = viewType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MvxActivity<>))
                {
                    return type.GetGenericArguments()[0];
                }
            }

            return null;
        }

        private static Type[] GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null).ToArray();
            }
        }
    }
}
