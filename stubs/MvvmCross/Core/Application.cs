// Stands in for MvvmCross's application and app start (MvvmCross.ViewModels, MvvmCross.Core):
// IMvxApplication/MvxApplication with RegisterAppStart, IMvxAppStart/MvxAppStart<T> navigating to
// the first view model, IMvxSettings.
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// The app start is built on its first resolve, when the navigation service is registered.
        /// </summary>
        protected void RegisterAppStart<TViewModel>()
            where TViewModel : IMvxViewModel
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, MvxAppStart<TViewModel>>();
        }
    }

    public interface IMvxAppStart
    {
        bool IsStarted { get; }

        Task StartAsync(object hint = null);
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart
        where TViewModel : IMvxViewModel
    {
        private readonly IMvxNavigationService navigationService;

        public MvxAppStart(IMvxNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public bool IsStarted { get; private set; }

        public async Task StartAsync(object hint = null)
        {
            await navigationService.Navigate<TViewModel>();
            IsStarted = true;
        }
    }
}

namespace MvvmCross.Core
{
    public interface IMvxSettings
    {
    }
}
