// Stands in for MvvmCross's click binding (MvvmCross.Platforms.Android.Binding.Target):
// `Click Command` runs the bound command when the view is clicked, if it can execute.
using System;
using Android.Views;

namespace MvvmCross.Platforms.Android.Binding.Target
{
    public class MvxViewClickBinding : MvxCommandTargetBinding
    {
        public MvxViewClickBinding(View view)
            : base(view)
        {
            view.Click += ViewOnClick;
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
            ExecuteCommand(null);
        }
    }
}
