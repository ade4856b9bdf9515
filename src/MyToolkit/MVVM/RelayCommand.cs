namespace MyToolkit.MVVM
{
	using System;
	using System.Diagnostics;
	using System.Linq.Expressions;
	using System.Windows.Input;
	using MvvmCross.Commands;
	using MvvmCross.ViewModels;

	/// <summary>
	/// This is a command that calls two methods
	/// </summary>
	public class RelayCommand : MvxNotifyPropertyChanged, ICommand
	{
		/// <summary>
		/// The action always receives a bool, never the raw command parameter.
		/// </summary>
		private readonly Action<bool> execute;
		private readonly Func<bool> canExecute;

		/// <summary>
		/// Initializes a new instance of the <see cref="RelayCommand" /> class.
		/// </summary>
		/// <param name="execute">The function to call on execute (never null).</param>
		/// <exception cref="System.ArgumentNullException">execute</exception>
		public RelayCommand(Action<bool> execute) : this(execute, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelayCommand" /> class.
		/// </summary>
		/// <param name="execute">The function to call on execute (never null).</param>
		/// <param name="canExecute">The function to call on query can execute (optional, can be null).</param>
		/// <exception cref="System.ArgumentNullException">execute</exception>
		public RelayCommand(Action<bool> execute, Func<bool> canExecute)
		{
			if (execute == null)
				throw new ArgumentNullException("execute");

			this.execute = execute;
			this.canExecute = canExecute;
		}

		/// <summary>
		/// Defines the method that determines whether the command can execute in its current state.
		/// </summary>
		/// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
		/// <returns>
		/// true if this command can be executed; otherwise, false.
		/// </returns>
		bool ICommand.CanExecute(object parameter)
		{
			// The parameter is ignored; the answer comes only from the parameterless canExecute.
			return CanExecute;
		}

		/// <summary>
		/// Executes the command's action.
		/// </summary>
		/// <param name="parameter">True/ False is expected.</param>
		public void Execute(object parameter)
		{
			// Any parameter that is not a bool, including null, runs the action with false.
			var state = false;
			if (parameter is bool)
			{
				state = (bool) parameter;
			}
			this.execute(state);
		}

		/// <summary>
		/// Defines the method that determines whether the command can execute in its current state.
		/// </summary>
		/// <value><c>true</c> if this instance can execute; otherwise, <c>false</c>.</value>
		public bool CanExecute => this.canExecute == null || this.canExecute();

		/// <summary>
		/// Occurs when changes occur that affect whether or not the command should execute.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Raises the can execute changed.
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			// Raises PropertyChanged for CanExecute first, so bindings to the property refresh as
			// well as ICommand listeners.
			RaisePropertyChanged(() => CanExecute);

			var handler = this.CanExecuteChanged;
			if (handler != null)
				handler(this, new EventArgs());
		}
	}

	/// <summary>
	/// This is a command that calls two methods
	/// </summary>
	/// <typeparam name="T">The type of the parameter</typeparam>
	public class RelayCommand<T> : ICommand
	{
		private readonly Action<T> execute;

		private readonly Predicate<T> canExecute;

		/// <summary>
		/// Initializes a new instance of the <see cref="RelayCommand{T}" /> class.
		/// </summary>
		/// <param name="execute">The function to call on execute (never null).</param>
		/// <exception cref="System.ArgumentNullException">execute</exception>
		public RelayCommand(Action<T> execute) : this(execute, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelayCommand{T}" /> class.
		/// </summary>
		/// <param name="execute">The function to call on execute (never null).</param>
		/// <param name="canExecute">The function to call on query can execute (optional, can be null).</param>
		/// <exception cref="System.ArgumentNullException">execute</exception>
		public RelayCommand(Action<T> execute, Predicate<T> canExecute)
		{
			if (execute == null)
				throw new ArgumentNullException("execute");

			this.execute = execute;
			this.canExecute = canExecute;
		}

		/// <summary>
		/// Defines the method that determines whether the command can execute in its current state.
		/// </summary>
		/// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
		/// <returns>
		/// true if this command can be executed; otherwise, false.
		/// </returns>
		[DebuggerStepThrough]
		public bool CanExecute(object parameter)
		{
			// A null predicate makes the command always executable. The cast throws for a
			// parameter of another type, and for null when T is a value type.
			return this.canExecute == null || this.canExecute((T)parameter);
		}

		/// <summary>
		/// Executes the command's action.
		/// </summary>
		/// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
		public void Execute(object parameter)
		{
			// The same cast rules as CanExecute apply, so a mismatched parameter throws here.
			this.execute((T)parameter);
		}

		/// <summary>
		/// Occurs when changes occur that affect whether or not the command should execute.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Raises the can execute changed.
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			// Unlike the bool command, this raises only the ICommand event and no PropertyChanged.
			var handler = this.CanExecuteChanged;
			if (handler != null)
				handler(this, new EventArgs());
		}
	}
}
