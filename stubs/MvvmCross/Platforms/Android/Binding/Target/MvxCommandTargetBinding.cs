// Stands in for what MvvmCross's command bindings share (MvvmCross.Platforms.Android.Binding.Target):
// the bound command, run with the event's parameter when the view raises its event, if it can execute.
using System;
using System.Windows.Input;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public abstract class MvxCommandTargetBinding : MvxConvertingTargetBinding
    {
        private ICommand command;

        protected MvxCommandTargetBinding(object target)
            : base(target)
        {
        }

        public override Type TargetType => typeof(ICommand);

        protected override void SetValueImpl(object target, object value)
        {
            command = value as ICommand;
        }

        protected void ExecuteCommand(object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
