// Stands in for MvvmCross's click binding (MvvmCross.Platforms.Android.Binding.Target):
// `Click Command` runs the bound command when the view is clicked, if it can execute.
using System;
using System.Windows.Input;
using Android.Views;
using MvvmCross.Binding.Bindings.Target;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxViewClickBinding : MvxConvertingTargetBinding
    {
        private ICommand command;

        public MvxViewClickBinding(View view)
            : base(view)
        {
            view.Click += ViewOnClick;
        }

        public override Type TargetType => typeof(ICommand);

        protected override void SetValueImpl(object target, object value)
        {
            command = value as ICommand;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target is View view)
            {
                view.Click -= ViewOnClick;
            }

            base.Dispose(isDisposing);
        }

        private void ViewOnClick(object sender, EventArgs args)
        {
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
