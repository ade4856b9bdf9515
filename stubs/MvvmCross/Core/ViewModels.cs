// Stands in for MvvmCross's view models (MvvmCross.ViewModels): MvxNotifyPropertyChanged (raised on
// the main thread when a dispatcher is registered), MvxViewModel and its lifecycle, MvxViewModel<T>,
// IMvxBundle/MvxBundle.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            return RaisePropertyChanged(((MemberExpression)body).Member.Name);
        }

        public Task RaisePropertyChanged(string whichProperty)
        {
            var args = new PropertyChangedEventArgs(whichProperty);

            // Views listen on the main thread, so the event goes there when a dispatcher is known
            // and this is another thread; otherwise it is raised here.
            if (Mvx.IoCProvider.TryResolve<IMvxMainThreadAsyncDispatcher>(out var dispatcher) && !dispatcher.IsOnMainThread)
            {
                return dispatcher.ExecuteOnMainThreadAsync(() => PropertyChanged?.Invoke(this, args));
            }

            PropertyChanged?.Invoke(this, args);
            return Task.CompletedTask;
        }
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public interface IMvxViewModel
    {
        void Init(IMvxBundle parameters);
        void Prepare();
        Task Initialize();
        void Start();
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroyed(bool viewFinishing = true);
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    /// <summary>
    /// Unlike MvvmCross's MvxViewModel, this stub has no state saving or reloading and no
    /// InitializeTask. It has only the lifecycle callbacks, all empty except Init, which hands the
    /// bundle to InitFromBundle.
    /// </summary>
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public void Init(IMvxBundle parameters)
        {
            InitFromBundle(parameters);
        }

        protected virtual void InitFromBundle(IMvxBundle parameters)
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        public virtual void Start()
        {
        }

        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroyed(bool viewFinishing = true)
        {
        }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }
}
