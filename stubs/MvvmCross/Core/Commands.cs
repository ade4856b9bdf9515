// Stands in for MvvmCross's commands (MvvmCross.Commands): MvxCommand, MvxCommand<T>, MvxAsyncCommand
// and MvxAsyncCommand<T>; Execute(object) converts a string parameter to an enum (or other) T.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
    }

    public abstract class MvxCommandBase : IMvxCommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        public void RaiseCanExecuteChanged()
        {
            // Handlers run on the calling thread and are held strongly here, whereas MvvmCross
            // holds them weakly and can raise this event on the main thread.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A bound view hands its parameter over as an object, often a string naming an enum value.
        /// </summary>
        protected static T Convert<T>(object parameter)
        {
            if (parameter == null)
            {
                return default(T);
            }

            if (parameter is T typed)
            {
                return typed;
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, parameter.ToString(), true);
            }

            return (T)System.Convert.ChangeType(parameter, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class MvxCommand : MvxCommandBase
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute() => canExecute == null || canExecute();

        public override bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
            {
                execute();
            }
        }

        public override void Execute(object parameter) => Execute();
    }

    public class MvxCommand<T> : MvxCommandBase
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => canExecute == null || canExecute(parameter);

        public override bool CanExecute(object parameter) => CanExecute(Convert<T>(parameter));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                execute(parameter);
            }
        }

        public override void Execute(object parameter) => Execute(Convert<T>(parameter));
    }

    /// <summary>
    /// Runs one execution at a time: while one runs, CanExecute is false and further calls are
    /// skipped.
    /// </summary>
    public abstract class MvxAsyncCommandBase<T> : MvxCommandBase
    {
        private readonly Func<T, Task> execute;
        private readonly Func<T, bool> canExecute;
        private int running;

        protected MvxAsyncCommandBase(Func<T, Task> execute, Func<T, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool IsRunning => running > 0;

        public override bool CanExecute(object parameter) => !IsRunning && (canExecute == null || canExecute(Convert<T>(parameter)));

        public override void Execute(object parameter)
        {
            _ = ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            var typed = Convert<T>(parameter);
            if ((canExecute != null && !canExecute(typed)) || Interlocked.CompareExchange(ref running, 1, 0) != 0)
            {
                return;
            }

            RaiseCanExecuteChanged();
            try
            {
                await execute(typed);
            }
            finally
            {
                Interlocked.Exchange(ref running, 0);
                RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase<object>
    {
        /// <summary>
        /// This stub has no CancellationToken or allowConcurrentExecutions overloads, unlike
        /// MvvmCross's async commands, so a run cannot be cancelled through the command and never
        /// overlaps another.
        /// </summary>
        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? null : (Func<object, bool>)(_ => canExecute()))
        {
        }

        public void Execute() => Execute(null);

        public Task ExecuteAsync() => ExecuteAsync(null);
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase<T>
    {
        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }

        public Task ExecuteAsync(T parameter) => base.ExecuteAsync(parameter);
    }
}
